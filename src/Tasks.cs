/*
 * Fades the screen quad by lerping its blend ratio from "from" to "to" over duration seconds;
 * Setup must be called before Run.
 */
using UnityEngine;

public class Task_FadeScreenQuad : ITask
{
    float duration;
    float time;
    float from, to;

    public void Setup(float duration, float from, float to)
    {
        this.duration = duration;
        this.from = from;
        this.to = to;
    }

    public void Cleanup(){}

    public void Run()
    {
        time = 0;
    }

    public bool Update(float dt)
    {
        time += dt;

        float ratio = time / duration;
        // With duration 2, from 0 and to 1, the ratio after 0.5 seconds is 0.25; clamping holds
        // the end value once time passes the duration.
        ratio = Mathf.Clamp(ratio, 0, 1);

        QuadFade.Get().SetBlendRatio(Mathf.Lerp(from, to, ratio));

        return time >= duration;
    }
}
