/*
 * Base for a game session. Subclasses implement Play and Pause and raise the win, fail or custom
 * events. Callers trigger Replay and Relive, which by default only raise their events.
 */
using System;
using UnityEngine;

namespace GameFramework
{
    public abstract class AbstractGamePlay : MonoBehaviour
    {
        public delegate void CustomEvent(AbstractGamePlay sender, EventArgs e);
        
        public event Action winEv;
        public event Action failEv;
        public event Action replayEv;
        public event Action reliveEv;
        public event CustomEvent customEv;

        public virtual void Replay()
        {
            TryTriggerEv(replayEv);
        }

        public virtual void Relive()
        {
            TryTriggerEv(reliveEv);
        }

        private void TryTriggerEv(Action ev)
        {
            // An event with no subscribers is null, so nothing is raised.
            if (ev == null) {
                return;
            }
            
            ev();
        }

        protected void TriggerWinEv()
        {
            TryTriggerEv(winEv);
        }
        
        protected void TriggerFailEv()
        {
            TryTriggerEv(failEv);
        }

        protected void TriggerCustomEv(EventArgs e)
        {
            if (customEv == null) {
                return;
            }
            
            // Passes this instance as sender, so handlers can tell which game play raised it.
            customEv(this, e);
        }

        public abstract void Pause();
        public abstract void Play();
    }
}
