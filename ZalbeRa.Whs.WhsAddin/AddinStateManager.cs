/*
 * Keeps one process-wide add-in state and announces every change to it. Callers go through the
 * static Instance and call SetState. SetState rejects Undefined, ignores a repeat of the current
 * state, stores the new value and then raises OnStateChanging followed by OnStateChanged. Handler
 * failures are logged and rethrown to the caller of SetState.
 */
namespace ZalbeRa.Whs.WhsAddin {
    using System;
    using log4net;
    using log4net.Core;
    using System.Diagnostics;

    public class AddinStateTransitionEventArgs : EventArgs {
        public AddinState Previous { get; private set; }
        public AddinState Next { get; private set; }

        /// <summary>
        /// Previous may be Undefined, which is how the first transition away from the initial state
        /// is described; only the target is checked.
        /// </summary>
        public AddinStateTransitionEventArgs(AddinState prev, AddinState next) {
            if(next == AddinState.Undefined)
                throw new ArgumentOutOfRangeException("next", "'Undefined' can never be a target state");

            this.Previous = prev;
            this.Next = next;
        }
    }

    public sealed class AddinStateManager {
        public static AddinStateManager Instance {
            get { return _instance; }
        }

        public event EventHandler<AddinStateTransitionEventArgs> OnStateChanging;
        public event EventHandler<AddinStateTransitionEventArgs> OnStateChanged;

        public AddinState State {
            get;
            private set;
        }

        public void SetState(AddinState state) {
            if(state == AddinState.Undefined)
                throw new ArgumentOutOfRangeException("state", "'Undefined' can never be a target state");

            AddinState oldState = this.State;
            // Setting the current state again returns here without raising either event.
            if(oldState == state)
                return;
            // The new value is stored before any handler runs, so OnStateChanging handlers already
            // read the new State. A throwing handler leaves it in place.
            this.State = state;

            if(_log.IsDebugEnabled)
                _log.Debug("Changing state start: " + oldState + " to " + state);

            try {
                // Each event gets its own args object, so a handler changing one cannot affect the
                // other event.
                if(OnStateChanging != null)
                    OnStateChanging(this, new AddinStateTransitionEventArgs(oldState, state));
                if(OnStateChanged != null)
                    OnStateChanged(this, new AddinStateTransitionEventArgs(oldState, state));

                if(_log.IsDebugEnabled)
                    _log.Debug("Changing state done: " + state);
            } catch(Exception e) {
                // A throwing handler ends the sequence: later handlers, including all
                // OnStateChanged handlers if OnStateChanging failed, do not run.
                _log.Fatal("Failed to change state from " + oldState + " to " + state, e);
                throw;
            }
        }

        static private readonly AddinStateManager _instance = new AddinStateManager();

        private readonly ILog _log = LogManager.GetLogger(typeof(AddinStateManager));

        private AddinStateManager() {
            // SetState refuses Undefined, so once any state has been set the manager can never
            // return to this one.
            this.State = AddinState.Undefined;
        }
    }
}
