// Stand-in for UnityEngine.Behaviour, MonoBehaviour and the coroutine yield instructions: the script life cycle
// (Awake, OnEnable, Start, OnDisable, OnDestroy), coroutines and InvokeRepeating; the player (Player.cs) runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !isDestroyed && gameObject.activeInHierarchy)
                {
                    if (value) mb.Enabled();
                    else Messages.Send(mb, "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !isDestroyed && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // The object became active in the hierarchy (or the script was added to an active object).
        internal void Activated()
        {
            if (!awoken)
            {
                awoken = true;
                Player.Register(this);
                Messages.Send(this, "Awake");
                if (isDestroyed || !gameObject.activeInHierarchy) return;
            }
            if (enabled) Enabled();
        }

        internal void Enabled()
        {
            Messages.Send(this, "OnEnable");
            if (!started) Player.QueueStart(this);
        }

        internal void Deactivated()
        {
            if (awoken && enabled) Messages.Send(this, "OnDisable");
            Player.StopCoroutines(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || isDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Player.StopCoroutines(this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Player.CancelInvokes(this); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// The stub resumes this coroutine once a frame, at the start of the next frame. Unity resumes
    /// it after each physics step, which can happen zero or several times in one frame.
    /// </summary>
    public sealed class WaitForFixedUpdate { }

    public sealed class WaitForEndOfFrame { }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine
    {
        internal enum Wait { Frame, Seconds, Fixed, EndOfFrame, Operation, Routine }

        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal float resumeAt;
        internal object waitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Runs the coroutine until its next yield (or its end).
        internal void Step()
        {
            while (!done)
            {
                if (owner.isDestroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                waitFrame = Time.frameCount;
                waitOn = current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is WaitForSeconds w) { wait = Wait.Seconds; resumeAt = Time.time + w.m_Seconds; }
                else if (current is WaitForFixedUpdate) wait = Wait.Fixed;
                else if (current is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (current is AsyncOperation) wait = Wait.Operation;
                else if (current is Coroutine) wait = Wait.Routine;
                else wait = Wait.Frame;
                return;
            }
        }

        // Whether the coroutine resumes in the part of the frame after Update.
        internal bool ReadyAfterUpdate()
        {
            if (waitFrame >= Time.frameCount && wait != Wait.Routine) return false;
            switch (wait)
            {
                case Wait.Frame: return true;
                case Wait.Seconds: return Time.time >= resumeAt;
                case Wait.Operation: return ((AsyncOperation)waitOn).isDone;
                case Wait.Routine: return ((Coroutine)waitOn).done;
                default: return false;
            }
        }
    }
}
