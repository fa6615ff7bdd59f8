using Desktop;
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
    /// <summary>
    /// Each test gets a fresh example scene, taken away afterwards, as the stand-in's world is
    /// shared.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected Scene scene = new Scene();

        public virtual void Dispose()
        {
            scene.destroy();
        }
    }
}
