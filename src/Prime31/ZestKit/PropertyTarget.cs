using System;

namespace Prime31.ZestKit
{
    /// <summary>
    /// Tween target that reads and writes one property of an object through two delegates.
    /// </summary>
    public class PropertyTarget<T> : ITweenTarget<T> where T : struct
    {
        protected object owner;
        protected Func<T> getter;
        protected Action<T> setter;

        public PropertyTarget(object owner, Func<T> getter, Action<T> setter)
        {
            this.owner = owner;
            this.getter = getter;
            this.setter = setter;
        }

        public void setTweenedValue(T value)
        {
            setter(value);
        }

        public T getTweenedValue()
        {
            return getter();
        }

        public object getTargetObject()
        {
            return owner;
        }
    }
}
