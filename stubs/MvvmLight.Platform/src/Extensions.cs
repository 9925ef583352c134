// Stand-in for MvvmLight's GalaSoft.MvvmLight.Helpers.Extensions (Android platform assembly):
// the SetBinding and SetCommand extension methods.
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Android.Views;

namespace GalaSoft.MvvmLight.Helpers
{
    /// <summary>Creates bindings and wires commands to view events.</summary>
    public static class Extensions
    {
        #region Constants

        private const string DefaultEventName = "Click";

        #endregion

        #region SetBinding

        /// <summary>
        /// Observes a source path alone (for <see cref="Binding{TSource, TTarget}.WhenSourceChanges"/>).
        /// </summary>
        public static Binding<TSource, TSource> SetBinding<TSource>(
            this object source,
            Expression<Func<TSource>> sourcePropertyExpression,
            BindingMode mode = BindingMode.Default,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            if (sourcePropertyExpression == null)
            {
                throw new ArgumentNullException(nameof(sourcePropertyExpression));
            }

            return new Binding<TSource, TSource>(sourcePropertyExpression, null, mode, fallbackValue, targetNullValue);
        }

        /// <summary>
        /// Binds a source path to a target path. The source value is written to the target at once.
        /// <paramref name="fallbackValue"/> is used while the source path is cut by a null,
        /// <paramref name="targetNullValue"/> when the source value itself is null.
        /// </summary>
        public static Binding<TSource, TTarget> SetBinding<TSource, TTarget>(
            this object source,
            Expression<Func<TSource>> sourcePropertyExpression,
            Expression<Func<TTarget>> targetPropertyExpression = null,
            BindingMode mode = BindingMode.Default,
            TSource fallbackValue = default(TSource),
            TSource targetNullValue = default(TSource))
        {
            if (sourcePropertyExpression == null)
            {
                throw new ArgumentNullException(nameof(sourcePropertyExpression));
            }

            return new Binding<TSource, TTarget>(sourcePropertyExpression, targetPropertyExpression, mode, fallbackValue, targetNullValue);
        }

        #endregion

        #region SetCommand

        /// <summary>Executes <paramref name="command"/> when the element's Click event is raised.</summary>
        public static void SetCommand(this object element, ICommand command)
        {
            SetCommand(element, DefaultEventName, command);
        }

        /// <summary>
        /// Executes <paramref name="command"/> (with a null parameter, when CanExecute allows it) each
        /// time the element raises <paramref name="eventName"/>. A view's Enabled follows CanExecute,
        /// now and on every CanExecuteChanged. A null command leaves the element as it is and makes the
        /// event do nothing.
        /// </summary>
        public static void SetCommand(this object element, string eventName, ICommand command)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            var elementEvent = EventHandlers.Find(element.GetType(), eventName);
            if (elementEvent == null)
            {
                throw new ArgumentException($"{element.GetType().FullName} has no event {eventName}.", nameof(eventName));
            }

            var handler = EventHandlers.Create(elementEvent.EventHandlerType, () =>
            {
                if (command != null && command.CanExecute(null))
                {
                    command.Execute(null);
                }
            });
            elementEvent.AddEventHandler(element, handler);

            if (command != null && element is View view)
            {
                view.Enabled = command.CanExecute(null);
                command.CanExecuteChanged += (sender, e) => view.Enabled = command.CanExecute(null);
            }
        }

        #endregion
    }
}
