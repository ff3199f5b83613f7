// Stand-in for System.Windows.Interactivity (not served by any registry here): behaviours and the
// Interaction.Behaviors attached collection that attaches them to their element.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class Behavior<T> : DependencyObject, IAttachedObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// If this behaviour is already attached to another object, the real library throws
        /// InvalidOperationException. This stub just replaces AssociatedObject and attaches again.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public sealed class BehaviorCollection : Collection<IAttachedObject>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, IAttachedObject item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public static class Interaction
    {
        // Registered under another name, so that XAML adds to the collection that GetBehaviors
        // gives instead of setting the property.
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
