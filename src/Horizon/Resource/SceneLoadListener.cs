/*
 * LoadListener for scene loads whose CheckParam accepts only methods taking exactly (string, int),
 * the shape SceneBundleMgr uses when it invokes listeners with the scene name and 0.
 */
using System.Reflection;

namespace Horizon.Resource {
    public class SceneLoadListener : LoadListener {
        public SceneLoadListener(object target, string methodName)
            : base(target, methodName) {
        }

        public SceneLoadListener(object target, MethodInfo method)
            : base(target, method) {
        }

        protected override bool CheckParam(MethodInfo info) {
            ParameterInfo[] pars = info.GetParameters();
            if (pars == null || pars.Length != 2) {
                LogParamError();
                return false;
            }
            // Types must match exactly, so (object, int) or (string, long) is rejected before the
            // base check runs.
            if (pars[0].ParameterType != typeof(string) || pars[1].ParameterType != typeof(int)) {
                LogParamError();
                return false;
            }
            return base.CheckParam(info);
        }

        void LogParamError() {
            HDebug.LogError("method parameter error!\nwe need 2 parameter: string name, int errno");
        }
    }
}
