/*
 * Switches the sequence between child 0 and child 1 every colorSwitchRate seconds in play mode,
 * after an optional start delay.
 */
using UnityEngine;
using EduUtils.Visual;

public class LaserActivity : ObjectSequence
{
        public float colorSwitchRate;
        public float delay = 0;

        float c_time=0;
        bool doDelay=true;

        // Update is called once per frame
        void Update()
        {
            if(Application.isPlaying)
            {
                c_time += Time.deltaTime;
                if (doDelay && delay != 0)
                {
                    // c_time is not reset when the delay ends, so with delay 2 and rate 1 the
                    // first switch comes on the next frame, then every second.
                    if (c_time >= delay)
                        doDelay = false;
                }
                else if (c_time >= colorSwitchRate)
                {
                    ChangeColor();
                    c_time = 0;
                }
            }
            base.Update();
        }

        void ChangeColor()
        {
            int i = CurrentChildIndex == 0 ? 1 : 0;
            setCurrentChildIndex(i);
        }
    }
