// Stand-in for Unity's Animator (UnityEngine): named states with a length, the state that follows,
// triggers that move to the state of the same name (from any state, or only from the states the host names:
// such a trigger stays set until it can be taken), and StateMachineBehaviour enter/exit callbacks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>The host's controller: states with a length in seconds (0: loops) and the state that follows.</summary>
    public class RuntimeAnimatorController
    {
        internal class State { public string Name, Next; public string[] From; public float Length; public StateMachineBehaviour[] Behaviours; }
        internal readonly List<State> mStates = new List<State>();

        public RuntimeAnimatorController AddState(string name, float length = 0, string next = null, params StateMachineBehaviour[] behaviours)
        {
            mStates.Add(new State { Name = name, Length = length, Next = next, Behaviours = behaviours });
            return this;
        }

        /// <summary>The state added last is entered by its trigger only from these states.</summary>
        public RuntimeAnimatorController From(params string[] states)
        {
            mStates[^1].From = states;
            return this;
        }
        internal State Find(string name) => mStates.FirstOrDefault(s => s.Name == name);
    }

    public class Animator : Behaviour
    {
        private readonly List<string> mTriggers = new List<string>();
        private RuntimeAnimatorController.State mState;
        private float mTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;

        public void SetTrigger(string name) { if (!mTriggers.Contains(name)) mTriggers.Add(name); }
        public void ResetTrigger(string name) => mTriggers.Remove(name);

        internal void Tick(float deltaTime)
        {
            if (runtimeAnimatorController == null || speed == 0 || !enabled) return;
            if (mState == null) Enter(runtimeAnimatorController.mStates.First());
            mTriggers.RemoveAll(t => t == mState.Name);
            var trigger = mTriggers.LastOrDefault(t => runtimeAnimatorController.Find(t) is { } s && (s.From == null || s.From.Contains(mState.Name)));
            if (trigger != null)
            {
                mTriggers.Remove(trigger);
                MoveTo(runtimeAnimatorController.Find(trigger));
                return;
            }
            mTime += deltaTime * speed;
            if (mState.Length > 0 && mTime >= mState.Length && mState.Next != null)
                MoveTo(runtimeAnimatorController.Find(mState.Next));
        }

        private void MoveTo(RuntimeAnimatorController.State next)
        {
            foreach (var b in mState.Behaviours) b.OnStateExit(this, default, 0);
            Enter(next);
        }

        private void Enter(RuntimeAnimatorController.State state)
        {
            mState = state;
            mTime = 0;
            foreach (var b in state.Behaviours) b.OnStateEnter(this, default, 0);
        }
    }
}
