// Stand-in for the RimTuber mod, which this mod plugs into and these machines lack: its network API
// setting and the context builder that raises OnBuildExtraContext.
using System;
using System.Linq;

namespace RimTuber
{
    public static class RimTuberSettings { public static bool UseNetworkAPI; }

    public static class GameContextBuilder
    {
        public static event Func<string> OnBuildExtraContext;

        /// <summary>Raises OnBuildExtraContext and joins the non-empty answers, one a line.</summary>
        public static string BuildExtraContext()
        {
            var handlers = OnBuildExtraContext;
            if (handlers == null) return "";
            return string.Join("\n", handlers.GetInvocationList().Cast<Func<string>>().Select(h => h()).Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
