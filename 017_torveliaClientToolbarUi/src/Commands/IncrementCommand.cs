/*
 * Steps a numeric view-model property by a fixed amount, reading and writing it through the
 * property expression and wrapping or clamping at the bounds.
 */
using torvelia.Client.ToolbarUi.Utilities;
using torvelia.Client.ToolbarUi.ViewModels;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using System.Linq.Expressions;
using ViewModelBase = torvelia.Client.ToolbarUi.ViewModelBase;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class IncrementCommand<T> : BasicCommand where T : struct, IComparable, IComparable<T>, IConvertible, IEquatable<T>, IFormattable
    {
        Expression<Func<T>> property;
        ViewModelBase vm;
        T min;
        T max;
        T increment;
        bool circular;
        public IncrementCommand(Expression<Func<T>> property, ViewModelBase vm, T min, T max, T increment, bool circular = true)
        {
            this.vm = vm;
            this.property = property;
            this.min = min;
            this.max = max;
            this.increment = increment;
            this.circular = circular;
        }
        public override void OnExecute(object parameter)
        {
            var current = vm.Get<T>(property);
            // dynamic makes + work for any numeric T at run time; with min 0, max 59 and increment
            // 5, the value 55 becomes 60.
            current = (T)((dynamic)current + increment);
            // A value past max goes to min when circular (60 becomes 0) and stays at max otherwise
            // (59). A value below min goes to max or stays at min, so a negative increment from 0
            // gives -5, then 59 or 0. Wrapping lands on the bound itself: from 57 the value 62
            // becomes 0, not 2.
            if (current.CompareTo(max) > 0)
            {
                current = circular ? min : max;
            }
            else if (current.CompareTo(min) < 0)
            {
                current = circular ? max : min;
            }
            vm.Set<T>(current, property);
        }
    }
}
