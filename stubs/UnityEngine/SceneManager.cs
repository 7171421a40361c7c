// Stand-in for Unity's scene loading: each scene is built by the builder that the host registered under its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string name, Action builder)
        {
            builders[name] = builder;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.pendingLoad = () =>
            {
                foreach (var root in Engine.objects.Where(o => o && o.transform.parent == null && !o.kept).ToList())
                    Object.Destroy(root);
                Engine.objects.RemoveAll(o => o.destroyed);
                Engine.components.RemoveAll(c => c.destroyed);
                Engine.Build(builders[sceneName]);
                operation.isDone = true;
            };
            return operation;
        }
    }
}
