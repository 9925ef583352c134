// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.Binding, Binding<TSource, TTarget> and BindingMode
// (Android platform assembly): property bindings between a view model and views.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>Direction of a binding. Default behaves as OneWay.</summary>
    public enum BindingMode
    {
        Default,
        OneTime,
        OneWay,
        TwoWay
    }

    /// <summary>A binding that can be kept in a list and detached.</summary>
    public abstract class Binding
    {
        /// <summary>Direction of the binding.</summary>
        public BindingMode Mode { get; protected set; }

        /// <summary>Stops all updates of this binding and releases its event handlers.</summary>
        public abstract void Detach();
    }

    /// <summary>
    /// Binds a source path (read through PropertyChanged along the path) to a target path (a view's
    /// property), or observes a source path alone (<see cref="WhenSourceChanges"/>).
    /// The source value is written to the target at once, and again on every change, unless the mode
    /// is OneTime; in TwoWay mode the target's change event writes the target value back.
    /// </summary>
    public class Binding<TSource, TTarget> : Binding
    {
        #region Fields

        private readonly PropertyPath sourcePath;
        private readonly PropertyPath targetPath;
        private readonly object targetOwner;
        private readonly TSource fallbackValue;
        private readonly TSource targetNullValue;

        private Func<TSource, TTarget> convertSourceToTarget;
        private Func<TTarget, TSource> convertTargetToSource;
        private Action sourceChanged;

        private bool updatingTarget;
        private bool updatingSource;
        private bool detached;
        private bool targetObserved;

        private INotifyPropertyChanged observedTargetNotifier;
        private PropertyChangedEventHandler targetPropertyChangedHandler;
        private EventInfo observedTargetEvent;
        private Delegate targetEventHandler;

        #endregion

        #region Constructor

        internal Binding(
            LambdaExpression sourcePropertyExpression,
            LambdaExpression targetPropertyExpression,
            BindingMode mode,
            TSource fallbackValue,
            TSource targetNullValue)
        {
            Mode = mode;
            this.fallbackValue = fallbackValue;
            this.targetNullValue = targetNullValue;

            sourcePath = new PropertyPath(sourcePropertyExpression);

            if (targetPropertyExpression != null)
            {
                targetPath = new PropertyPath(targetPropertyExpression);
                if (!targetPath.TryGetOwner(out targetOwner) || targetOwner == null)
                {
                    throw new InvalidOperationException($"The binding target '{targetPath}' cannot be reached: an object on its path is null.");
                }
            }

            if (mode != BindingMode.OneTime)
            {
                sourcePath.Changed += OnSourceChanged;
                sourcePath.Observe();
            }

            if (mode == BindingMode.TwoWay && targetPath != null)
            {
                ObserveTarget(null);
            }

            UpdateTarget(false);
        }

        #endregion

        #region Public API

        /// <summary>
        /// Converts each source value before it is written to the target; the converted value is
        /// written at once.
        /// </summary>
        public Binding<TSource, TTarget> ConvertSourceToTarget(Func<TSource, TTarget> convert)
        {
            convertSourceToTarget = convert;
            if (!detached)
            {
                UpdateTarget(true);
            }

            return this;
        }

        /// <summary>Converts the target value before a two-way binding writes it back to the source.</summary>
        public Binding<TSource, TTarget> ConvertTargetToSource(Func<TTarget, TSource> convertBack)
        {
            convertTargetToSource = convertBack;
            return this;
        }

        /// <summary>
        /// Runs <paramref name="callback"/> now and then every time the source changes (also when a
        /// two-way binding has just written the target's value into it).
        /// </summary>
        public Binding<TSource, TTarget> WhenSourceChanges(Action callback)
        {
            sourceChanged = callback;
            if (!detached)
            {
                callback?.Invoke();
            }

            return this;
        }

        /// <summary>
        /// Makes the binding write the target's value back to the source whenever the target changes,
        /// i.e. turns it into a TwoWay binding. The change is observed through the target's
        /// PropertyChanged (when it implements INotifyPropertyChanged) and through its event
        /// <paramref name="eventName"/>, or by default its "&lt;Property&gt;Changed" / "&lt;Property&gt;Change"
        /// event (TextChanged, CheckedChange, ProgressChanged...).
        /// </summary>
        public Binding<TSource, TTarget> ObserveTargetEvent(string eventName = null)
        {
            if (targetPath == null)
            {
                throw new InvalidOperationException("A binding without a target has no target event to observe.");
            }

            Mode = BindingMode.TwoWay;
            if (!detached)
            {
                ObserveTarget(eventName);
            }

            return this;
        }

        public override void Detach()
        {
            if (detached)
            {
                return;
            }

            detached = true;
            sourcePath.Changed -= OnSourceChanged;
            sourcePath.StopObserving();
            StopObservingTarget();
            sourceChanged = null;
        }

        #endregion

        #region Source to target

        private void OnSourceChanged()
        {
            if (detached)
            {
                return;
            }

            // While the target's value is being written back, the source change comes from the target
            // itself: it is not written to the target again.
            if (!updatingSource)
            {
                UpdateTarget(true);
            }

            sourceChanged?.Invoke();
        }

        private TSource ReadSource()
        {
            if (!sourcePath.TryGetValue(out var value))
            {
                return fallbackValue;
            }

            if (value == null)
            {
                return targetNullValue;
            }

            return (TSource)value;
        }

        /// <param name="strict">false at creation, where a value that cannot be converted without a
        /// converter is not written (the converter usually follows in the same statement).</param>
        private void UpdateTarget(bool strict)
        {
            if (targetPath == null)
            {
                return;
            }

            var sourceValue = ReadSource();
            TTarget targetValue;
            if (convertSourceToTarget != null)
            {
                targetValue = convertSourceToTarget(sourceValue);
            }
            else if (!ValueConversion.TryConvert(sourceValue, out targetValue))
            {
                if (strict)
                {
                    throw new InvalidCastException($"Cannot convert the value of '{sourcePath}' ({typeof(TSource).Name}) to {typeof(TTarget).Name} for '{targetPath}'; use ConvertSourceToTarget.");
                }

                return;
            }

            updatingTarget = true;
            try
            {
                targetPath.SetLeaf(targetOwner, targetValue);
            }
            finally
            {
                updatingTarget = false;
            }
        }

        #endregion

        #region Target to source

        private void ObserveTarget(string eventName)
        {
            if (targetObserved)
            {
                StopObservingTarget();
            }

            targetObserved = true;
            var propertyName = targetPath.LeafName;

            if (eventName == null && targetOwner is INotifyPropertyChanged notifier)
            {
                targetPropertyChangedHandler = (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    {
                        OnTargetChanged();
                    }
                };
                notifier.PropertyChanged += targetPropertyChangedHandler;
                observedTargetNotifier = notifier;
            }

            var type = targetOwner.GetType();
            var targetEvent = eventName != null
                ? EventHandlers.Find(type, eventName)
                : EventHandlers.Find(type, propertyName + "Changed") ?? EventHandlers.Find(type, propertyName + "Change");

            if (eventName != null && targetEvent == null)
            {
                throw new ArgumentException($"{type.FullName} has no event {eventName}.", nameof(eventName));
            }

            if (targetEvent == null && observedTargetNotifier == null)
            {
                throw new InvalidOperationException($"The two-way binding target '{targetPath}' raises no change event ({propertyName}Changed, {propertyName}Change or PropertyChanged).");
            }

            if (targetEvent != null)
            {
                targetEventHandler = EventHandlers.Create(targetEvent.EventHandlerType, OnTargetChanged);
                targetEvent.AddEventHandler(targetOwner, targetEventHandler);
                observedTargetEvent = targetEvent;
            }
        }

        private void StopObservingTarget()
        {
            if (observedTargetNotifier != null)
            {
                observedTargetNotifier.PropertyChanged -= targetPropertyChangedHandler;
                observedTargetNotifier = null;
                targetPropertyChangedHandler = null;
            }

            if (observedTargetEvent != null)
            {
                observedTargetEvent.RemoveEventHandler(targetOwner, targetEventHandler);
                observedTargetEvent = null;
                targetEventHandler = null;
            }

            targetObserved = false;
        }

        private void OnTargetChanged()
        {
            // A change that this binding is writing into the target is not written back.
            if (detached || updatingTarget || updatingSource)
            {
                return;
            }

            var targetValue = (TTarget)targetPath.GetLeaf(targetOwner);
            TSource sourceValue;
            if (convertTargetToSource != null)
            {
                sourceValue = convertTargetToSource(targetValue);
            }
            else if (!ValueConversion.TryConvert(targetValue, out sourceValue))
            {
                throw new InvalidCastException($"Cannot convert the value of '{targetPath}' ({typeof(TTarget).Name}) to {typeof(TSource).Name} for '{sourcePath}'; use ConvertTargetToSource.");
            }

            updatingSource = true;
            try
            {
                sourcePath.SetValue(sourceValue);
            }
            finally
            {
                updatingSource = false;
            }
        }

        #endregion
    }

    /// <summary>Conversions applied when a binding has no converter.</summary>
    internal static class ValueConversion
    {
        public static bool TryConvert<TFrom, TTo>(TFrom value, out TTo result)
        {
            object boxed = value;
            if (boxed == null)
            {
                result = default(TTo);
                return default(TTo) == null;
            }

            if (boxed is TTo same)
            {
                result = same;
                return true;
            }

            var to = Nullable.GetUnderlyingType(typeof(TTo)) ?? typeof(TTo);
            if (to == typeof(string))
            {
                result = (TTo)(object)Convert.ToString(boxed, CultureInfo.CurrentCulture);
                return true;
            }

            if (!to.IsEnum && boxed is IConvertible && typeof(IConvertible).IsAssignableFrom(to))
            {
                try
                {
                    result = (TTo)Convert.ChangeType(boxed, to, CultureInfo.CurrentCulture);
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                }
            }

            result = default(TTo);
            return false;
        }
    }

    /// <summary>Finds events by name and makes handlers of any event delegate type that run an action.</summary>
    internal static class EventHandlers
    {
        /// <summary>The public instance event <paramref name="name"/> of the type, the most derived one when a subclass hides another.</summary>
        public static EventInfo Find(Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var found = current.GetEvent(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public static Delegate Create(Type handlerType, Action action)
        {
            var invoke = handlerType.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression body = Expression.Invoke(Expression.Constant(action), Array.Empty<Expression>());
            if (invoke.ReturnType != typeof(void))
            {
                body = Expression.Block(body, Expression.Default(invoke.ReturnType));
            }

            return Expression.Lambda(handlerType, body, parameters).Compile();
        }
    }
}
