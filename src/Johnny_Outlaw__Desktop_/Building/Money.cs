/*
 * Declares an empty Money class whose constructor sets no state.
 */
namespace JohnnyOutlaw
{
    class Money
    {
        public Money()
        {
        }
    }
}
