// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework.GamerServices): no Live service and no
// store. The game stays in trial mode (unpaid) unless a test's own call sets SimulateTrialMode;
// the marketplace is only announced on a printed line and never completes a purchase.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        private static bool trialMode = true;

        public static bool IsTrialMode { get { return trialMode; } }
        public static bool SimulateTrialMode { get { return trialMode; } set { trialMode = value; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("marketplace " + player);
        }
    }

    public abstract class Gamer
    {
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedInGamers; } }
    }

    /// <summary>
    /// The gamer on pad One, signed in to Live.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get { return true; } }
    }

    /// <summary>
    /// Only pad One has a gamer signed in.
    /// </summary>
    public class SignedInGamerCollection
    {
        private SignedInGamer playerOne = new SignedInGamer();

        public SignedInGamer this[PlayerIndex index] { get { return index == PlayerIndex.One ? playerOne : null; } }
    }
}
