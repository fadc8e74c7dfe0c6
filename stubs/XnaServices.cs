// Stand-in: empty namespaces for the parts of XNA 4 that MonoGame has not (Xbox Live gamer services,
// networking, storage) and for Pixel_JohnnyOutlaw. The sources name them only in
// `using` lines and use no type from them, so nothing of those services is rebuilt.
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Microsoft.Xna.Framework.Net { }
namespace Microsoft.Xna.Framework.Storage { }
namespace Pixel_JohnnyOutlaw { }
