/*
 * Lets a type expose an XNA gamepad state that callers can read and replace.
 */
using Microsoft.Xna.Framework.Input;

namespace ROILibrary
{
    public interface IControllable
    {
        GamePadState GamePadState
        {
            get;
            set;
        }
    }
}
