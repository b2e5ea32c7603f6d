/*
 * Minimal gameplay in which Pause and Play do nothing, and Fail only raises the base class's fail
 * event.
 */
using GameFramework;

namespace GamePlays.ExampleGamePlay.Scripts
{
    public class ExampleGamePlay : AbstractGamePlay
    {
        public override void Pause()
        {
        }

        public override void Play()
        {
        }

        public void Fail()
        {
            TriggerFailEv();
        }
    }
}
