using System;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Base of every test: the engine starts empty, as a fresh scene.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() { EngineHost.Reset(); }

        public void Dispose() { EngineHost.Reset(); }

        /// <summary>A new GameObject with a component of T, as the scene would hold it.</summary>
        protected static T Make<T>(string name = null) where T : Component
        {
            return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
        }
    }
}
