namespace BriroFen
{
    // States of a fighter as the missiles test them: a fighter still standing (not Death) can be
    // aimed at, so Move is the Alive state of MatchHeroInfo.
    public static class MatchState
    {
        public const MatchHeroInfo.State Move = MatchHeroInfo.State.Alive;
    }
}
