/*
 * Keeps a registry of effect handlers keyed by integer id and forwards play, pause, stop and query
 * calls to the one with the given id. Instantiation must run first, because it creates the
 * dictionary every other method works on and sets whether failures are logged. Each per-id method
 * first checks that the id is registered and that the dictionary exists, and turns a failure into
 * an optional log line and a silent no-op, returning false from IsPlaying. The bulk methods loop
 * over every key and reuse the single-id methods.
 */
using System.Collections.Generic;
using UnityEngine;
using WelbeVel.Effects.Api;

namespace WelbeVel.Effects.Impl
{
    /// <summary>
    /// This class will handle possible multiple EffectHandlers inside this one collection
    /// </summary>
    public partial class EffectHandlerCollection : MonoBehaviour
    {
        private Dictionary<int, IEffectHandler> _effectHandlers;
        private bool _isDebugging;

        /// <summary>
        /// Returns how many IEffectHanders we have
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public virtual int Count => _effectHandlers != null ? _effectHandlers.Count : 0;

        /// <summary>
        /// Always call this method when using the EffectHandlerCollection class.
        /// Will default debugging
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void Instantiation() => Instantiation(true);

        /// <summary>
        /// Always call this method when using the EffectHandlerCollection class.
        /// </summary>
        /// <param name="debugState">Default value is true</param>
        public void Instantiation(bool debugState)
        {
            // Calling Instantiation again empties the current registry before replacing it, so
            // every handler registered earlier is dropped.
            if (_effectHandlers != null) Clear();

            // Ids are plain ints chosen by the caller; the collection never generates them.
            _effectHandlers = new Dictionary<int, IEffectHandler>();

            // The parameterless overload passes true here, so debug logging is on unless the
            // caller asks otherwise.
            SetDebug(debugState);
        }

        /// <summary>
        /// Add an effect handler to this one EffectHandlerCollection
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <param name="effectHandler">EffectHandler is the Effect that we want to be able to access by this EffectHandlerCollection</param>
        // ReSharper disable once UnusedMember.Global
        public void Add(int id, IEffectHandler effectHandler)
        {
            // A duplicate id is logged and ignored, so the first handler stays registered and
            // Dictionary.Add never throws ArgumentException for it.
            if (_effectHandlers.ContainsKey(id))
            {
                DebugLog("The provided id is already known, please use a different id");
                return;
            }

            if (!CheckState()) return;

            // A null handler is accepted by the dictionary and only fails when something is called
            // on it.
            _effectHandlers.Add(id, effectHandler);
        }

        /// <summary>
        /// Remove effect handler from this one EffectHandlerCollection
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        public void Remove(int id)
        {
            // An unknown id is logged and ignored rather than reported to the caller.
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            _effectHandlers.Remove(id);
        }

        /// <summary>
        /// Clear all effect handlers from this one EffectHandlerCollection
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        public void Clear()
        {
            if (!CheckState()) return;

            // The same dictionary instance is kept, so Count drops to 0 and ids can be reused with
            // Add.
            _effectHandlers.Clear();
        }

        /// <summary>
        /// Check if the particular effect handler is playing
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <returns>The state of an effect handler is played</returns>
        // ReSharper disable once UnusedMember.Global
        public bool IsPlaying(int id)
        {
            // A false result can mean either that the handler is not playing or that the id was
            // never added.
            if (!CheckID(id)) return false;

            if (!CheckState()) return false;

            return _effectHandlers[id].IsPlaying;
        }

        /// <summary>
        /// Play effect handler
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        // ReSharper disable once UnusedMember.Global
        public void Play(int id)
        {
            // The same id and state checks guard every forwarding overload below.
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            // execute
            _effectHandlers[id].Play();
        }

        /// <summary>
        /// Play effect handler in a particular position
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <param name="position">Position effect has to play</param>
        public void Play(int id, Vector3 position)
        {
            // The position is passed through unchanged to the handler.
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            // execute
            _effectHandlers[id].Play(position);
        }

        /// <summary>
        /// Play effect handler in a particular position
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <param name="position">Position effect has to play</param>
        /// <param name="rotation">Rotation effect has to play</param>
        public void Play(int id, Vector3 position, Quaternion rotation)
        {
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            // Position and rotation go to the handler exactly as given.
            _effectHandlers[id].Play(position, rotation);
        }

        /// <summary>
        /// Pause effect handler
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        public void Pause(int id)
        {
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            // execute
            _effectHandlers[id].Pause();
        }

        /// <summary>
        /// Stop effect handler
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        // ReSharper disable once UnusedMember.Global
        public void Stop(int id)
        {
            if (!CheckID(id)) return;

            if (!CheckState()) return;

            // execute
            _effectHandlers[id].Stop();
        }

        /// <summary>
        /// Play all known effect handlers
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        public void PlayAll()
        {
            // Each Play call repeats the id check; a handler must not add or remove entries while
            // this loop runs, since changing a Dictionary during enumeration throws
            // InvalidOperationException. An empty registry does nothing.
            if (!CheckState()) return;

            // play all known effect handlers
            foreach (var kvp in _effectHandlers) Play(kvp.Key);
        }

        /// <summary>
        /// Pause all known effect handlers
        /// </summary>
        public void PauseAll()
        {
            // Pauses every registered handler in turn, again through the single-id method.
            if (!CheckState()) return;

            // pause all known effect handlers
            foreach (var kvp in _effectHandlers) Pause(kvp.Key);
        }

        /// <summary>
        /// Stop all known effect handlers
        /// </summary>
        public void StopAll()
        {
            // Stops every registered handler in turn, again through the single-id method.
            if (!CheckState()) return;

            // stop all known effect handlers
            foreach (var kvp in _effectHandlers) Stop(kvp.Key);
        }

        /// <summary>
        /// Count alive effects that are bound to the particular EffectHandler
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <returns>Count of alive effects for the particular EffectHandler</returns>
        // ReSharper disable once UnusedMember.Global
        public int CountAlive(int id) => _effectHandlers[id].CountAlive;

        /// <summary>
        /// Determine debugging state
        /// </summary>
        /// <param name="debugState">Set the state of debugging true/false</param>
        // ReSharper disable once MemberCanBePrivate.Global
        public void SetDebug(bool debugState) => _isDebugging = debugState;

        /// <summary>
        /// Global debug method
        /// </summary>
        /// <param name="message">message to be debugged</param>
        protected void DebugLog(string message)
        {
            // Messages go out only while debugging is on, prefixed with this object's string form
            // in orange and with the text in bold.
            if (_isDebugging) Debug.Log($"<color=orange>{this}</color> - <b>{message}</b>");
        }

        /// <summary>
        /// Check if there is an EffectHandle for specified id
        /// </summary>
        /// <param name="id">ID is the name by which we can identify the EffectHandler</param>
        /// <returns>Debug true/false</returns>
        protected bool CheckID(int id)
        {
            // Every caller treats false as the signal to return without acting.
            if (_effectHandlers.ContainsKey(id)) return true;

            DebugLog("The provided id is not known, are you sure this id is added?");
            return false;
        }

        /// <summary>
        /// Check if there are any EffectHandlers
        /// </summary>
        /// <returns>Debug true/false</returns>
        protected bool CheckState()
        {
            // A null dictionary means Instantiation has not run yet.
            if (_effectHandlers != null) return true;

            DebugLog("EffectHandler dictionary is null, did you called any Instantiation method?");
            return false;
        }
    }
}
