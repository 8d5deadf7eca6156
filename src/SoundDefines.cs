public static class SoundDefines
{
    public const string TURNTABLE_LOOP = "turntableLoop";
}
