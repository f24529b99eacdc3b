/*
 * Runs a state machine over an enum T by calling methods on a host object named Begin_, Update_
 * and End_ followed by each state name. The constructor looks these methods up once by reflection
 * and stores them in arrays indexed by the enum's integer value. SetState calls the old state's
 * End and the new state's Begin, and Update calls the current state's Update each time the host
 * ticks it. Missing methods are stored as null and skipped.
 */
using System;
using System.Reflection;

namespace WelbeVel
{
    public class StateMachine<T> where T : struct, IConvertible
    {

        private Action[] StartState;
        private Action[] UpdateState;
        private Action[] EndState;

        private object stateClass;
        public T oldState { get; private set; }
        public T currentState { get; private set; }
        public T newState { get; private set; }
        private bool isInitialized;
        /// <summary>
        /// host is the object whose methods are bound; T must be an enum with an int
        /// underlying type, or the int casts below throw.
        /// </summary>
        public StateMachine(object host)
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            stateClass = host;
            CreateDelegate();
        }

        ~StateMachine()
        {
            for (int i = 0; i < StartState.Length; i++)
            {
                StartState[i] = null;
                UpdateState[i] = null;
                EndState[i] = null;
            }
        }

        public void SetState(T state, bool forceUpdate = false)
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            // Values index the arrays directly, so the enum's values must run from 0 to count
            // minus one.
            int newIndex = (int)(object)state;
            // After the first call, asking for the current or pending state again does nothing;
            // the very first call always runs, even for the default value.
            if ((int)(object)currentState == newIndex || (int)(object)newState == newIndex)
                if (isInitialized)
                    return;

            int oldIndex = (int)(object)currentState;
            newState = state;

            // The End method is skipped on the first call, since no state has begun yet.
            if (EndState[oldIndex] != null && isInitialized)
                EndState[oldIndex]();

            isInitialized = true;
            oldState = currentState;
            currentState = state;

            // Example with enum {Idle, Run}: SetState(Run) from Idle calls End_Idle, sets oldState
            // to Idle, then calls Begin_Run, and calls Update_Run too when forceUpdate is true.
            if (StartState[newIndex] != null)
                StartState[newIndex]();
            if (forceUpdate)
                if (UpdateState[newIndex] != null)
                    UpdateState[newIndex]();

        }

        private void CreateDelegate()
        {
            // Enum.GetNames lists names in value order, which keeps each slot aligned with its
            // value.
            string[] names = Enum.GetNames(typeof(T));
            Array.Resize(ref StartState, names.Length);
            Array.Resize(ref UpdateState, names.Length);
            Array.Resize(ref EndState, names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                StartState[i] = ConfigureDelegate("Begin_" + names[i]);
                UpdateState[i] = ConfigureDelegate("Update_" + names[i]);
                EndState[i] = ConfigureDelegate("End_" + names[i]);
            }
        }

        private Action ConfigureDelegate(string functionName)
        {
            MethodInfo mi = stateClass.GetType().GetMethod(functionName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod);
            if (mi != null)
            {
                // The method must take no parameters and return void to bind as an Action.
                return (Action)System.Delegate.CreateDelegate(typeof(Action), stateClass, functionName);
            }
            return null;
        }

        public void Update()
        {
            int currentIdx = (int)(object)currentState;

            if (UpdateState[currentIdx] != null)
                UpdateState[currentIdx]();
        }
    }
}
