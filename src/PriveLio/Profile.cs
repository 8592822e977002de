namespace PriveLio
{
    /// <summary>The build's switches.</summary>
    public static class Profile
    {
        /// <summary>Cheat mode: any level plays and the overlay clears levels. Off.</summary>
        public static bool IsEnableCheat = false;
    }
}
