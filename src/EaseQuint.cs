/// <summary>
/// Quintic easing curves over time t, duration d, start b and change c; for example, EaseOut with
/// t=1, d=2, c=32 and b=0 gives 32·(1−0.5⁵) = 31.
/// </summary>
class EaseQuint : Ease {
    public EaseQuint () {}
    public static double EaseIn (double t, double b, double c, double d) {
        t /= d; return c * t * t * t * t * t + b;
    }
    public static double EaseOut (double t, double b, double c, double d) {
        t = t / d - 1; return c * (t * t * t * t * t + 1) + b;
    }
    public static double EaseInOut (double t, double b, double c, double d) {
        if ((t = t / (d / 2)) < 1) return c / 2 * t * t * t * t * t + b;
        t -= 2; return c / 2 * (t * t * t * t * t + 2) + b;
    }
}
