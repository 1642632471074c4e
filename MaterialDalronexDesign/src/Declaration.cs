namespace MaterialDalronexDesign
{
    public static class Declaration
    {
        /// <summary>
        /// Default length of the controls' animations, in milliseconds.
        /// </summary>
        public const int AnimationDuration = 300;
    }
}
