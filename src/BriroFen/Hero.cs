namespace BriroFen
{
    // Heroes that have a prefab (HeroResourceDefine).
    public enum Hero
    {
        Hero_Fencer,
    }
}
