using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GalriTia.Common.Base;

namespace GalriTia.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Detaches every handler from the field-backed events of the object, declared on its class
        /// or any base class, but those through which a PropertyObject follows its own children and
        /// stored collections. For a sequence the events of each item are cleared as well.
        /// </summary>
        public static void RemoveAllEventHandlers(this object obj)
        {
            for (var type = obj.GetType(); type != null; type = type.BaseType)
            {
                foreach (var eventInfo in type.GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field-like event is stored in a private delegate field of the same name.
                    var field = type.GetField(eventInfo.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    var handlers = field != null ? field.GetValue(obj) as Delegate : null;
                    if (handlers != null)
                        field.SetValue(obj, Delegate.Combine(handlers.GetInvocationList().Where(PropertyObject.IsOwnHandler).ToArray()));
                }
            }

            var items = obj as IEnumerable;
            if (items != null)
                foreach (var item in items)
                    item.RemoveAllEventHandlers();
        }

        /// <summary>
        /// Detaches from the field-backed event eventName the handlers whose target is target; a null
        /// target detaches them all.
        /// </summary>
        public static void RemoveEventHandler(this object obj, string eventName, object target)
        {
            for (var type = obj.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field == null || !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    continue;
                var handlers = (Delegate)field.GetValue(obj);
                if (handlers != null)
                    foreach (var handler in handlers.GetInvocationList())
                        if (target == null || handler.Target == target)
                            handlers = Delegate.Remove(handlers, handler);
                field.SetValue(obj, handlers);
                return;
            }
        }
    }
}
