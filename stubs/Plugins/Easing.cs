// Replacement for the Easing helper the game calls (not its code): the standard quadratic ease-in-out.
public static class Easing
{
    public static class Quadratic
    {
        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) return 0.5f * k * k;
            k -= 1f;
            return -0.5f * (k * (k - 2f) - 1f);
        }
    }
}
