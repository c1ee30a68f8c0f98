namespace SELDANOR.MobileData.Enums
{
    /// <summary>
    /// A letter's position in the alphabet, used to turn the letters of a device UUID into digits.
    /// </summary>
    public enum UUID_Letters_To_Int
    {
        A = 1, B, C, D, E, F, G, H, I, J, K, L, M,
        N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
