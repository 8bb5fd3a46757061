/*
 * Wraps a target and one of its instance methods, found by name or given directly, and calls that
 * method by reflection. A subclass can reject the method through CheckParam. A missing or rejected
 * method leaves the listener inert, so Invoke then does nothing.
 */
using System.Reflection;

namespace Horizon.Resource {
    /// <summary>
    /// Calls a method of target, public or not, with the arguments given to Invoke.
    /// </summary>
    public class LoadListener {
        private object target;
        private MethodInfo method;

        public LoadListener(object target, string methodName)
            : this(target, target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
        }

        public LoadListener(object target, MethodInfo method) {
            this.target = target;
            if (method == null) {
                HDebug.LogError("listener method not found on " + target);
            }
            else if (CheckParam(method)) {
                this.method = method;
            }
        }

        protected virtual bool CheckParam(MethodInfo info) {
            return true;
        }

        public void Invoke(params object[] args) {
            if (this.method != null) {
                // The arguments must match the method's parameters in count and type, or
                // reflection throws.
                this.method.Invoke(this.target, args);
            }
        }
    }
}
