class EaseStrong : Ease {
    public EaseStrong () {}
    /// <summary>
    /// These formulas are the same as EaseQuint, so this is also a fifth-power curve. A change to
    /// one leaves the other unchanged.
    /// </summary>
    public static double EaseIn (double t, double b, double c, double d) {
        double a = c; double e = t / d; t = e; return a * e * t * t * t * t + b;
    }
    public static double EaseOut (double t, double b, double c, double d) {
        double a = c; double e = t / d - 1; t = e; return a * (e * t * t * t * t + 1) + b;
    }
    public static double EaseInOut (double t, double b, double c, double d) {
        if ((t = t / (d / 2)) < 1) return c / 2 * t * t * t * t * t + b;
        double e = c / 2; double g = t - 2; t = g; return e * (g * t * t * t * t + 2) + b;
    }
}
