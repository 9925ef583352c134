// Stand-in for MvvmLight's binding internals: walks a property path given as a lambda
// (e.g. () => ViewModel.Selected.Name) and follows PropertyChanged along it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>
    /// A chain of members read from a root value. The root is the innermost part of the lambda that
    /// is not a member access (usually the constant that holds `this` or a closure); every object met
    /// along the chain that implements INotifyPropertyChanged is observed for the member read from it,
    /// and a change anywhere re-reads the chain from the start.
    /// </summary>
    internal sealed class PropertyPath
    {
        #region Fields

        private readonly Func<object> root;
        private readonly MemberInfo[] members;
        private readonly string text;
        private readonly List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>> subscriptions =
            new List<KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>>();
        private bool observing;

        #endregion

        #region Constructor

        public PropertyPath(LambdaExpression expression)
        {
            text = expression.Body.ToString();

            var chain = new List<MemberInfo>();
            var node = expression.Body;
            while (node is MemberExpression member)
            {
                chain.Insert(0, member.Member);
                node = member.Expression;
            }

            members = chain.ToArray();

            if (node == null)
            {
                // The first member is static.
                root = () => null;
            }
            else if (node is ConstantExpression constant)
            {
                var value = constant.Value;
                root = () => value;
            }
            else
            {
                // Anything else (a call, a cast...) is evaluated as a whole and not observed inside.
                root = Expression.Lambda<Func<object>>(Expression.Convert(node, typeof(object))).Compile();
            }
        }

        #endregion

        #region Properties

        /// <summary>Raised when a member along the path reports a change.</summary>
        public event Action Changed;

        /// <summary>Name of the last member of the path.</summary>
        public string LeafName => members.Length > 0 ? members[members.Length - 1].Name : null;

        public override string ToString() => text;

        #endregion

        #region Reading and writing

        /// <summary>Reads the path; false when an object before the end is null.</summary>
        public bool TryGetValue(out object value)
        {
            if (!TryGetOwner(out var owner, false))
            {
                value = null;
                return false;
            }

            value = members.Length == 0 ? owner : GetMember(members[members.Length - 1], owner);
            return true;
        }

        /// <summary>
        /// Reads every member but the last, so the object that holds the last member.
        /// False when an object on the way is null.
        /// </summary>
        public bool TryGetOwner(out object owner)
        {
            return TryGetOwner(out owner, false);
        }

        /// <summary>Reads the last member from an owner found earlier.</summary>
        public object GetLeaf(object owner)
        {
            return members.Length == 0 ? owner : GetMember(members[members.Length - 1], owner);
        }

        /// <summary>Writes the last member of the owner found earlier.</summary>
        public void SetLeaf(object owner, object value)
        {
            if (members.Length == 0)
            {
                throw new InvalidOperationException($"The binding path '{text}' has no member to set.");
            }

            var leaf = members[members.Length - 1];
            switch (leaf)
            {
                case PropertyInfo property:
                    if (!property.CanWrite)
                    {
                        throw new InvalidOperationException($"The property at the end of '{text}' has no setter.");
                    }

                    property.SetValue(owner, value);
                    break;
                case FieldInfo field:
                    field.SetValue(owner, value);
                    break;
            }
        }

        /// <summary>Writes the last member, reading the path to it now; nothing happens when it is cut by a null.</summary>
        public void SetValue(object value)
        {
            if (TryGetOwner(out var owner, false))
            {
                SetLeaf(owner, value);
            }
        }

        #endregion

        #region Observing

        /// <summary>Starts following PropertyChanged on the objects along the path.</summary>
        public void Observe()
        {
            observing = true;
            Resubscribe();
        }

        /// <summary>Stops following the path.</summary>
        public void StopObserving()
        {
            observing = false;
            Unsubscribe();
        }

        private void Resubscribe()
        {
            Unsubscribe();
            TryGetOwner(out _, true);
        }

        private void Unsubscribe()
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Key.PropertyChanged -= subscription.Value;
            }

            subscriptions.Clear();
        }

        private void Subscribe(object owner, string memberName)
        {
            if (owner is INotifyPropertyChanged notifier)
            {
                PropertyChangedEventHandler handler = (sender, e) =>
                {
                    if (!observing)
                    {
                        return;
                    }

                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == memberName)
                    {
                        // The objects after this one may have been replaced: follow the new ones.
                        Resubscribe();
                        Changed?.Invoke();
                    }
                };
                notifier.PropertyChanged += handler;
                subscriptions.Add(new KeyValuePair<INotifyPropertyChanged, PropertyChangedEventHandler>(notifier, handler));
            }
        }

        #endregion

        #region Helpers

        private bool TryGetOwner(out object owner, bool subscribe)
        {
            var current = root();
            for (var i = 0; i < members.Length - 1; i++)
            {
                if (current == null && !IsStatic(members[i]))
                {
                    owner = null;
                    return false;
                }

                if (subscribe && current != null)
                {
                    Subscribe(current, members[i].Name);
                }

                current = GetMember(members[i], current);
            }

            if (members.Length > 0 && current == null && !IsStatic(members[members.Length - 1]))
            {
                owner = null;
                return false;
            }

            if (subscribe && current != null && members.Length > 0)
            {
                Subscribe(current, members[members.Length - 1].Name);
            }

            owner = current;
            return true;
        }

        private static object GetMember(MemberInfo member, object owner)
        {
            switch (member)
            {
                case PropertyInfo property:
                    return property.GetValue(owner);
                case FieldInfo field:
                    return field.GetValue(owner);
                default:
                    throw new NotSupportedException($"Cannot bind to {member.MemberType} {member.Name}.");
            }
        }

        private static bool IsStatic(MemberInfo member)
        {
            switch (member)
            {
                case PropertyInfo property:
                    return (property.GetMethod ?? property.SetMethod).IsStatic;
                case FieldInfo field:
                    return field.IsStatic;
                default:
                    return false;
            }
        }

        #endregion
    }
}
