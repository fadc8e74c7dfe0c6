/*
 * Keeps one selected button among a set: the constructor picks the first, CheckClick moves the
 * selection to a clicked button, and Draw draws every button.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class ButtonGroup
    {
        public List<Button> ButtonList;
        public Button SelectedButton;

        public ButtonGroup(List<Button> buttonList)
        {
            ButtonList = buttonList;
            // An empty list throws here, since index 0 must exist.
            SelectedButton = ButtonList[0];
            ButtonList[0].Select();
            foreach (Button btn in ButtonList)
            {
                btn.StaySelected = true;
            }
        }
        
        public void CheckClick(MouseState mouseState)
        {
            foreach (Button btn in ButtonList)
            {
                // If several buttons report a click in one call, the last one in list order
                // becomes selected.
                if (btn.CheckClick(mouseState))
                {
                    SelectedButton = btn;
                }
                // Select runs after the loop, after every Reset, so the chosen button ends up
                // selected again.
                btn.Reset();
            }
            if (SelectedButton != null)
            {
                SelectedButton.Select();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Button btn in ButtonList)
            {
                btn.Draw(spriteBatch);
            }
        }
    }
}
