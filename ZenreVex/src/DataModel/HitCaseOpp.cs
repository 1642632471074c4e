namespace ZenreVex.DataModel
{
    /// <summary>
    /// How a hand met a filter for one player. Hit: the hand matched the filter's conditions;
    /// Case: the player made the filter's action; Opp: the player had the chance to.
    /// </summary>
    public struct HitCaseOpp
    {
        public bool Hit;
        public bool Case;
        public bool Opp;
    }
}
