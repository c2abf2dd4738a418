namespace ROILibrary
{
    /// <summary>
    /// Defines an object as being a projectile class, used for objects which can be fired (logic to determine if fired to be purely implemented in fired class 
    /// Includes bullets, missiles, power ups, spawning astroids
    /// </summary>
    public interface IProjectile
    {
        /// <summary>
        /// Resets a projectile
        /// </summary>
        void Respawn();
    }
}
