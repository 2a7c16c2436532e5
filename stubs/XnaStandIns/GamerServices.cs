// Stand-in for the Xbox LIVE gamer services (Microsoft.Xna.Framework.GamerServices), which MonoGame
// does not have: local profiles sign in at once, there is no Guide overlay, and the store answers
// unpaid, so the game stays a trial. Only the members QTE Champ calls are here.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("QTEChamp002.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The gamer services of one game; starting it signs every profile out.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
            Gamer.SignedInGamers.Clear();
        }
    }

    /// <summary>
    /// A player profile.
    /// </summary>
    public abstract class Gamer
    {
        /// <summary>
        /// The signed-in gamer at each controller, null when none.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    /// <summary>
    /// A local profile signed in at a controller.
    /// </summary>
    public class SignedInGamer : Gamer
    {
        public bool IsGuest { get; } = false;

        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    /// <summary>
    /// What a profile may do.
    /// </summary>
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; } = true;
    }

    /// <summary>
    /// The signed-in gamers by controller.
    /// </summary>
    public class SignedInGamerCollection
    {
        readonly Dictionary<PlayerIndex, SignedInGamer> gamers = new Dictionary<PlayerIndex, SignedInGamer>();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers.TryGetValue(index, out SignedInGamer gamer) ? gamer : null; }
        }

        internal void SignIn(PlayerIndex index)
        {
            if (!gamers.ContainsKey(index))
            {
                gamers[index] = new SignedInGamer();
            }
        }

        internal void Clear()
        {
            gamers.Clear();
        }
    }

    /// <summary>
    /// The system overlay: sign-in and the store.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// Always false: the stand-in has no overlay.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The store answers unpaid, so this is true; only the tests may set it false.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// Signs local, non-guest profiles in at once, one per pane from PlayerIndex.One.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int pane = 0; pane < paneCount; pane++)
            {
                Gamer.SignedInGamers.SignIn(PlayerIndex.One + pane);
            }
        }

        /// <summary>
        /// Completes no purchase: the game stays a trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }
}
