using Microsoft.Xna.Framework;

namespace ROILibrary
{
    /// <summary>
    /// Defines a launch pad
    /// </summary>
    public interface ILaunchPad
    {

        //Whether or not the player is on the launch pad
        bool IsAvailable
        {
            // The setter lets the player mark the pad as taken or free when landing and leaving.
            get;
            set;
        }

        //Position of the launch pad
        Vector2 Position
        {
            get;
        }

        //Width of the launchpad
        int Width
        {
            get;
        }
    }
}
