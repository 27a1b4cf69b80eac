// Stand-in for the RimWorld assembly's message types that the mod names (the game is not on these
// machines).
using Verse;

namespace RimWorld
{
    public static class MessageTypeDefOf
    {
        public static MessageTypeDef PositiveEvent = new MessageTypeDef { defName = "PositiveEvent" };
        public static MessageTypeDef RejectInput = new MessageTypeDef { defName = "RejectInput" };
        public static MessageTypeDef NeutralEvent = new MessageTypeDef { defName = "NeutralEvent" };
        public static MessageTypeDef SilentInput = new MessageTypeDef { defName = "SilentInput" };
    }
}
