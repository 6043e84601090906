using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
    public static class AnimationExtensions
    {
        //moves the frozen clip by frames / frameCount of its length, wrapped into (0, 1];
        //an item wrapping past an end shows the card itemCount further on or back
        public static IEnumerator PlayFrame(Animation anim, string clipName, float frames, float frameCount, ScrollItem item, int itemCount)
        {
            if (frames != 0f)
            {
                AnimationState state = anim[clipName];
                float time = state.normalizedTime + frames / frameCount;
                int wraps = Mathf.CeilToInt(time) - 1;
                if (wraps != 0)
                {
                    time -= wraps;
                    item.MyCurrentCardNum -= wraps * itemCount;
                }
                state.normalizedTime = time;
                state.speed = 0;
                anim.Play(clipName);
            }
            yield return null;
        }
    }
}
