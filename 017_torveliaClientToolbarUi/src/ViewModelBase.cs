/*
 * Provides a base for observable view models that keep property values in a name-keyed dictionary
 * and raise PropertyChanged through a UI-thread runner. Set stores a value, lets an optional
 * preview veto it, raises the change and links nested view models as children. Those children pass
 * their changes upward under dotted names such as "Child.Name", where reactions registered with
 * React can catch them. Calculated Get overloads register reactions on their dependencies and
 * re-raise the calculated member when its result changes. Changes raised off the UI thread are
 * either posted through RunInUi or, while DeferChanges is on, queued and flushed on a later
 * UI-thread raise. Instances can also be deep-copied, made read-only, have reactions suppressed by
 * a disposable token, and run delayed countdown commands.
 */
namespace torvelia.Client.ToolbarUi {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using NLog;

    /// <summary>
    /// Subclass properties can call Get in their getters and Set in their setters, and
    /// CallerMemberName then supplies the property name as the dictionary key.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable {
        /// <summary>
        /// Every read and write of this dictionary locks on the dictionary itself, while children,
        /// reactions and previews take no lock.
        /// </summary>
        private Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Holds nested view models or collections of them, keyed by the member they were set
        /// under. Set fills it, and DeferChanges, ProcessDeferredChanges and Dispose walk it.
        /// Dispose sets it to null, which turns those walks off.
        /// </summary>
        private Dictionary<string, object> children = new Dictionary<string, object>();
        /// <summary>
        /// Holds names raised off the UI thread while DeferChanges is on, and
        /// ProcessDeferredChanges drains them in order. It is null after Dispose, so later enqueues
        /// are dropped.
        /// </summary>
        private ConcurrentQueue<string> deferredChanges = new ConcurrentQueue<string>();
        /// <summary>
        /// These are the member names under which the parent holds this object. One object stored
        /// under two names propagates each change twice, once per name.
        /// </summary>
        private HashSet<string> myNames = new HashSet<string>();
        private bool _deferChanges;
        private static bool? _isInDesignMode;
        /// <summary>
        /// Every DoCommandIn of this instance shares this source. CancelTimers cancels it and
        /// nothing replaces it, so after that each countdown, current or later, stops at its next
        /// tick.
        /// </summary>
        private CancellationTokenSource timerCommandTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Lists member names whose calculated Get has already registered its dependency reactions,
        /// so later calls don't register them again.
        /// </summary>
        private HashSet<string> calculationGetters = new HashSet<string>();

        /// <summary>
        /// Because this is static, switching it off lets Set write into every read-only instance.
        /// </summary>
        public static bool IsReadOnlyCheckEnabled { get; set; }

        /// <summary>
        /// Setting this cascades to every child view model and to each item of child collections,
        /// but only when the value actually changes. The field itself is written after the
        /// children.
        /// </summary>
        public bool DeferChanges {
            get {
                return _deferChanges;
            }

            set {
                if (_deferChanges != value && children != null) {
                    foreach (var pair in children) {
                        if (pair.Value is IEnumerable<ViewModelBase>) {
                            foreach (var child in pair.Value as IEnumerable<ViewModelBase>) {
                                child.DeferChanges = value;
                            }
                        } else if (pair.Value is ViewModelBase) {
                            (pair.Value as ViewModelBase).DeferChanges = value;
                        }
                    }
                }

                _deferChanges = value;

            }

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When set, RunInUi uses this instead of the static UiThreadRunner.
        /// </summary>
        public Action<bool, Action> CustomUiThreadRunner { get; set; }

        /// <summary>
        /// Receives the UsingOutlookUiThread flag and the action to run. The default set in the
        /// static constructor just runs the action on the calling thread.
        /// </summary>
        public static Action<bool, Action> UiThreadRunner { get; set; }

        /// <summary>
        /// Compared with the current managed thread id to decide whether events fire directly or go
        /// through RunInUi or the deferred queue.
        /// </summary>
        public static int UiThreadId { get; set; }

        /// <summary>
        /// Runs before any instance exists, so the default runner and the read-only check are in
        /// place for the first Set.
        /// </summary>
        static ViewModelBase() {
            logger = LogManager.GetCurrentClassLogger();
            UiThreadRunner = (bool useOutlookUiThread, Action action) => {
                action.Invoke();
            };
            IsReadOnlyCheckEnabled = true;
        }

        private static Logger logger;
        /// <summary>
        /// Own properties are stored under plain names and nested ones under dotted paths such as
        /// "Child.Name". The dictionary is created on the first React.
        /// </summary>
        private Dictionary<string, List<Action>> memberNameReactions;
        /// <summary>
        /// At most one veto function is kept per member, and a later Preview for the same member
        /// replaces it.
        /// </summary>
        private Dictionary<string, Func<object, bool>> previews;
        private Boolean isReadOnly;

        /// <summary>
        /// An object built on the UI thread remembers that, so its later off-thread changes pass
        /// true to the runner.
        /// </summary>
        public ViewModelBase() {
            if (Thread.CurrentThread.ManagedThreadId == UiThreadId) {
                this.UsingOutlookUiThread = true;
            }
        }
        /// <summary>
        /// Holds a single parent, which SetParent sets and clears only once myNames is empty.
        /// </summary>
        private ViewModelBase parent;
        private ResourceManager resources;

        public bool IsReadOnly() {
            return isReadOnly;
        }

        /// <summary>
        /// Only CopyTo changes the flag otherwise, by copying the source flag onto a copy.
        /// </summary>
        public void SetReadOnly() {
            isReadOnly = true;
        }

        /// <summary>
        /// Registers under the dotted path from GetMemberNameRecursive, so () =&gt; Child.Name
        /// fires when the child raises Name and () =&gt; Title fires on this object's own Title.
        /// Registering one action twice runs it twice.
        /// </summary>
        public void React(Expression<Func<object>> expr, Action reaction) {
            string memberName = GetMemberNameRecursive(expr);
            if (memberNameReactions == null) {
                memberNameReactions = new Dictionary<string, List<Action>>();
            }

            List<Action> reactions = null;
            if (!memberNameReactions.TryGetValue(memberName, out reactions)) {
                memberNameReactions[memberName] = reactions = new List<Action>();
            }

            reactions.Add(reaction);
        }

        /// <summary>
        /// Registers the same action for each expression, so a change to any one of them runs it
        /// once.
        /// </summary>
        public void React(Action reaction, Expression<Func<object>> expr, params Expression<Func<object>>[] exprs) {
            this.React(expr, reaction);
            foreach (var item in exprs) {
                this.React(item, reaction);
            }
        }

        /// <summary>
        /// Uses the key as written, so a dotted string reaches nested changes the same way.
        /// </summary>
        protected void React(string memberName, Action reaction) {
            if (memberNameReactions == null) {
                memberNameReactions = new Dictionary<string, List<Action>>();
            }

            List<Action> reactions = null;
            if (!memberNameReactions.TryGetValue(memberName, out reactions)) {
                memberNameReactions[memberName] = reactions = new List<Action>();
            }

            reactions.Add(reaction);
        }

        /// <summary>
        /// Keys by the outermost member name only. The wrapper casts to T, so a value of another
        /// type set under that member throws InvalidCastException inside Set.
        /// </summary>
        public void Preview<T>(Expression<Func<object>> expr, Func<T, bool> previewFunc) {
            if (previews == null) {
                previews = new Dictionary<string, Func<object, bool>>();
            }
            string memberName = GetMemberName(expr);
            previews[memberName] = obj => previewFunc.Invoke((T) obj);
        }

        /// <summary>
        /// Each change raised on this object, including deferred ones when flushed, copies the
        /// stored value into other under the same name through other's Set, with its preview and
        /// read-only checks. Names with nothing stored, such as a calculated member before its
        /// first recompute, are skipped.
        /// </summary>
        public void EchoTo(ViewModelBase other) {
            this.PropertyChanged += (sender, args) => {
                object value = null;
                bool stored;
                lock (values) {
                    stored = values.TryGetValue(args.PropertyName, out value);
                }
                if (stored) {
                    other.Set(value, args.PropertyName);
                }
            };
        }

        // tries to find the value of this member name recursively.
        public string GetMemberNameRecursive<T>(Expression<Func<T>> expr) {
            // Walks from the outermost member inward, prepending each name. For () => Child.Name
            // inside this class, it first gets "Name", the Child access makes it "Child.Name", and
            // the captured this stops the walk. Any constant, such as a closure holding a captured
            // local, also stops it. The body must be a chain of member accesses; any other node
            // leaves bodyExpr null and throws.
            MemberExpression bodyExpr = GetMemberExpressionFromExpression(expr);
            string memberName = bodyExpr.Member.Name;

            System.Linq.Expressions.Expression currentExpr = bodyExpr;
            var stack = new Stack<MemberExpression>();

            memberName = null;
            while (currentExpr.NodeType != ExpressionType.Constant) {
                // our this.
                if (currentExpr.Type.Equals(this.GetType())) {
                    // don't want to include this in property name.
                    break;
                }

                memberName = memberName == null ? bodyExpr.Member.Name : bodyExpr.Member.Name + "." + memberName; ;
                currentExpr = bodyExpr.Expression;
                bodyExpr = (currentExpr as MemberExpression);
            }

            return memberName;
        }

        /// <summary>
        /// Returns a Tuple of the deepest ViewModelBase reached by evaluating the chain, plus the
        /// outermost member name. For () =&gt; this.Child.Name the stack holds Name and then Child.
        /// Popping Child reads this.Child, a view model, which becomes lastViewModel. Popping Name
        /// reads a string and stops, giving (child, "Name"). A null along the way is logged and the
        /// last view model reached is kept.
        /// </summary>
        public object GetMemberNameOrProperty(Expression<Func<object>> expr) {
            MemberExpression bodyExpr = GetMemberExpressionFromExpression(expr);
            MemberExpression origBodyExpr = bodyExpr;
            string memberName = origBodyExpr.Member.Name;

            if (bodyExpr.NodeType == ExpressionType.Constant) {
                return memberName;
            }

            System.Linq.Expressions.Expression currentExpr = bodyExpr;
            var stack = new Stack<MemberExpression>();

            // Unlike GetMemberNameRecursive, this walk goes all the way to the root constant,
            // including a captured this.
            while (currentExpr.NodeType != ExpressionType.Constant) {
                stack.Push(bodyExpr);
                currentExpr = bodyExpr.Expression;
                bodyExpr = (currentExpr as MemberExpression);
            }

            var constExpr = currentExpr as ConstantExpression;
            object obj = constExpr.Value;
            var lastViewModel = obj as ViewModelBase;

            while (stack.Count > 0) {
                var memberExpr = stack.Pop();
                var propertyInfo = memberExpr.Member as PropertyInfo;
                // A field ends the walk, since only properties are evaluated.
                if (propertyInfo == null) {
                    break;
                }

                obj = propertyInfo.GetValue(obj);

                if (obj is ViewModelBase) {
                    lastViewModel = obj as ViewModelBase;
                } else if (obj == null) {
                    logger.Error("Property isn't set yet {0} so can't set up reaction.", propertyInfo.Name);
                    break;
                } else {
                    break;
                }
            }

            return Tuple.Create(lastViewModel, origBodyExpr.Member.Name);
        }

        /// <summary>
        /// Unwraps one UnaryExpression, such as the Convert added when a value-type member is
        /// returned as object. The operand is cast, so a non-member there throws
        /// InvalidCastException, while a non-member body without the wrapper yields null.
        /// </summary>
        private MemberExpression GetMemberExpressionFromExpression<T>(Expression<Func<T>> expr) {
            MemberExpression bodyExpr;
            var unaryExpr = expr.Body as UnaryExpression;
            if (unaryExpr != null) {
                bodyExpr = (MemberExpression) unaryExpr.Operand;
            } else {
                bodyExpr = expr.Body as MemberExpression;
            }

            return bodyExpr;
        }

        /// <summary>
        /// With nothing stored, this returns defaultValue. A stored value of another type throws
        /// InvalidCastException, and a stored null read as a value type throws as well.
        /// </summary>
        protected T Get<T>(T defaultValue = default(T), [CallerMemberName] string memberName = null) {
            object value;
            T val;
            lock (values) {
                if (this.values.TryGetValue(memberName, out value)) {
                    val = (T) value;
                } else {
                    val = defaultValue;
                }
            }

            return val;
        }

        public void CancelTimers() {
            timerCommandTokenSource.Cancel();
        }

        /// <summary>
        /// Example with delayInSeconds 3: after one second it shows 3, then 2, then 1, and one
        /// second later it runs cmd, four seconds in all. A delay of zero or less skips the
        /// countdown and runs cmd after one second.
        /// </summary>
        public async Task DoCommandIn(Action cmd, int delayInSeconds, Action<int> displayRemainingTime, CancellationToken token) {
            try {
                var timerToken = timerCommandTokenSource.Token;
                for (var i = delayInSeconds; i > 0; i--) {
                    // Cancelling token during a wait ends it with TaskCanceledException, which the
                    // catch below rethrows. The checks after each wait only see cancellations that
                    // arrive between waits.
                    await Task.Delay(TimeSpan.FromSeconds(1), token);
                    if (token.IsCancellationRequested) {
                        return;
                    }

                    // Cancelling through CancelTimers returns quietly and leaves the last shown
                    // count in place.
                    if (timerToken.IsCancellationRequested) {
                        return;
                    }

                    displayRemainingTime.Invoke(i);
                }

                // This extra second after showing 1 makes the whole run last delayInSeconds plus
                // one second.
                await Task.Delay(TimeSpan.FromSeconds(1), token);

                // Only this exit resets the display to 0 before giving up.
                if (token.IsCancellationRequested || timerToken.IsCancellationRequested) {
                    displayRemainingTime.Invoke(0);
                    return;
                }

                if (token.IsCancellationRequested) {
                    return;
                }

                cmd.Invoke();
            } catch (TaskCanceledException) {
                throw;
            } catch (Exception e) {
                logger.Error(e);
            }
        }

        /// <summary>
        /// On the first call per member name, this registers one reaction per dependency. Each
        /// reaction recomputes, stores the result, then raises this member when it differs from the
        /// one stored before or none was stored yet. Every call returns a fresh calculation, not the
        /// stored value.
        /// </summary>
        protected T Get<T>(Func<T> calculation, Expression<Func<object>>[] dependentProperties, [CallerMemberName] string memberName = null) {
            // Registration happens once per member per instance, so dependencies passed on later
            // calls are ignored. Until a dependency first changes, nothing is stored for the
            // member, so Has reports false for it.
            if (this.calculationGetters.Contains(memberName) == false) {
                foreach (var reaction in dependentProperties) {
                    React(
                        reaction,
                        () => {
                            // The recompute runs inside the reaction, so it runs on whichever
                            // thread that dependency's reactions are run on.
                            var newValue = calculation();
                            object oldVal = default(T);
                            bool addRemove;
                            // The result is stored before the notice, so a handler that reads
                            // values directly, as EchoTo does, sees the new result.
                            lock (values) {
                                addRemove = values.TryGetValue(memberName, out oldVal) == false;
                                values[memberName] = newValue;
                            }
                            T oldValue = default(T);
                            try {
                                // A stored value that isn't a T is swallowed and compared as
                                // default(T).
                                if (oldVal != null) {
                                    oldValue = (T)oldVal;
                                }
                            } catch (Exception) {
                            }

                            // Example with int results: a first recompute giving 0 still raises,
                            // because addRemove is true; a later 0 after 0 raises nothing.
                            if (!EqualityComparer<T>.Default.Equals(newValue, oldValue) || addRemove) {
                                RaisePropertyChangedEvent(memberName, false);
                            }
                        }); 
                }

                this.calculationGetters.Add(memberName);
            }

            // The result is computed afresh even when a reaction has just stored one, so each read
            // costs one calculation.
            return calculation();
        }

        // The calculated getter as its callers write it: the dependencies listed one by one (up to eight).
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, Expression<Func<object>> d4, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3, d4 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, Expression<Func<object>> d4, Expression<Func<object>> d5, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3, d4, d5 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, Expression<Func<object>> d4, Expression<Func<object>> d5, Expression<Func<object>> d6, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3, d4, d5, d6 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, Expression<Func<object>> d4, Expression<Func<object>> d5, Expression<Func<object>> d6, Expression<Func<object>> d7, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3, d4, d5, d6, d7 }, memberName);
        protected T Get<T>(Func<T> calculation, Expression<Func<object>> d1, Expression<Func<object>> d2, Expression<Func<object>> d3, Expression<Func<object>> d4, Expression<Func<object>> d5, Expression<Func<object>> d6, Expression<Func<object>> d7, Expression<Func<object>> d8, [CallerMemberName] string memberName = null) => Get(calculation, new[] { d1, d2, d3, d4, d5, d6, d7, d8 }, memberName);

        /// <summary>
        /// The order is read-only check, preview veto, store, detach the previous view model,
        /// raise, then update children. The raise happens whether or not the value changed.
        /// Detaching before attaching means that setting the same child again leaves it attached
        /// under that name.
        /// </summary>
        protected void Set(object value, [CallerMemberName] string memberName = null) {
            // A read-only object throws only while the static check is on.
            if (this.isReadOnly && IsReadOnlyCheckEnabled) {
                throw new InvalidOperationException($"Cannot change {memberName} property. Object is read-only.");
            }

            if (memberName != null)
            {
                Func<object, bool> previewFunc = null;
                if (previews != null && previews.TryGetValue(memberName, out previewFunc)) {
                    // A false preview drops the value silently, so nothing is stored or raised.
                    if (!previewFunc.Invoke(value)) {
                        return;
                    }
                }

                object existingValue = null;
                lock (values) {
                    this.values.TryGetValue(memberName, out existingValue);
                    this.values[memberName] = value;
                }
                var existingViewModel = existingValue as ViewModelBase;

                if (existingViewModel != null) {
                    // Removes only this member name from the old child's names, so the child keeps
                    // its parent while another name still holds it.
                    existingViewModel.SetParent(null, memberName);
                }

                RaisePropertyChangedEvent(memberName);

                // This block is skipped after Dispose, when children is null.
                if (children != null) {
                    if (value == null && children.ContainsKey(memberName)) {
                        children.Remove(memberName);
                    } else if (value is ViewModelBase) {
                        var valueVM = (ViewModelBase)value;

                        valueVM.SetParent(this, memberName);
                        this.children[memberName] = valueVM;
                        // The new child takes on this object's deferral setting.
                        valueVM.DeferChanges = this.DeferChanges;
                    } else if (value is IEnumerable<ViewModelBase>) {
                        // Items get the deferral setting but no parent, so their changes do not
                        // come back here as dotted names. Items added to the collection later get
                        // neither.
                        this.children[memberName] = value;
                        foreach (var item in (value as IEnumerable<ViewModelBase>)) {
                            item.DeferChanges = this.DeferChanges;
                        }
                    }
                }
            }
        }

        /// <summary>Set with the member first, as PelleMexParticipant writes it.</summary>
        public void Set<T>(Expression<Func<T>> expr, T value) {
            Set(value, expr);
        }

        /// <summary>
        /// Keys by the outermost member only, so () =&gt; Child.Name stores under "Name" on this
        /// object, not on the child. Unlike the string overload, this path neither detaches a
        /// previous view model nor updates children.
        /// </summary>
        public void Set<T>(T value, Expression<Func<T>> expr) {
            string memberName = GetMemberExpressionFromExpression(expr).Member.Name;

            if (this.isReadOnly && IsReadOnlyCheckEnabled) {
                throw new InvalidOperationException($"Cannot change {memberName} property. Object is read-only.");
            }

            Func<object, bool> previewFunc = null;
            if (previews != null && previews.TryGetValue(memberName, out previewFunc)) {
                if (!previewFunc.Invoke(value)) {
                    return;
                }
            }

            lock (values) {
                this.values[memberName] = value;
            }

            this.RaisePropertyChangedEvent(memberName);
            if (value != null && value is ViewModelBase) {
                (value as ViewModelBase).SetParent(this, memberName);
            }
        }

        /// <summary>
        /// Raises under the outermost member name without storing anything.
        /// </summary>
        protected void RaisePropertyChangedEvent(Expression<Func<object>> expr) {
            string memberName = GetMemberName(expr);
            this.RaisePropertyChangedEvent(memberName);
        }

        protected void RunInUi(bool useOutlookUiThread, Action action) {
            if (this.CustomUiThreadRunner != null) {
                this.CustomUiThreadRunner.Invoke(useOutlookUiThread, action);
            } else {
                UiThreadRunner.Invoke(useOutlookUiThread, action);
            }
        }

        /// <summary>
        /// Drains this object's queue first and then each child's, depth first. Each name is raised
        /// with ignoreDeferred true so it doesn't re-enter this drain. Children only ever holds the
        /// two kinds Set puts there, so anything that isn't a single view model is walked as a
        /// collection.
        /// </summary>
        private void ProcessDeferredChanges() {
            string propName;
            while (this.deferredChanges != null && this.deferredChanges.TryDequeue(out propName)) {
                RaisePropertyChangedEvent(propName, true);
            }

            if (children != null) {
                foreach (var child in this.children.Values) {
                    var childVm = child as ViewModelBase;
                    var enumerableVMs = child as IEnumerable<ViewModelBase>;
                    if (childVm != null) {
                        childVm.ProcessDeferredChanges();
                    } else {
                        foreach (var entry in enumerableVMs) {
                            entry.ProcessDeferredChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes one of three paths by thread. On the UI thread, pending deferred names go out
        /// first, ahead of this one, then the handler, then reactions. Off it with DeferChanges on,
        /// only the name is queued, and its reactions are looked up again when it is flushed.
        /// Otherwise the handler and reactions are posted through RunInUi. In all three cases
        /// propagation to the parent runs at once on the calling thread.
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName, bool ignoreDeferred = false) {
            var handler = PropertyChanged;
            List<Action> reactions = null;
            // While any DisableReactions token is open, this lookup is skipped.
            // ChildPropertyChanged does not check the counter.
            if (memberNameReactions != null && disableReactionsCounter < 1) {
                memberNameReactions.TryGetValue(propertyName, out reactions);
            }

            if (Thread.CurrentThread.ManagedThreadId == UiThreadId) {
                if (!ignoreDeferred) {
                    this.ProcessDeferredChanges();
                }
                if (handler != null) {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
                if (reactions != null) {
                    // The indexed loop re-reads Count, so a reaction added while these run also
                    // runs now.
                    for (var i = 0; i < reactions.Count; i++) {
                        reactions[i].Invoke();
                    }
                }
            } else if (DeferChanges) {
                this.deferredChanges?.Enqueue(propertyName);
            } else if (handler != null || reactions != null) {
                RunInUi(
                    UsingOutlookUiThread,
                    () => {
                        if (handler != null) {
                            handler(this, new PropertyChangedEventArgs(propertyName));
                        }
                        if (reactions != null) {
                            foreach (var reaction in reactions) {
                                reaction.Invoke();
                            }
                        }
                    });
            }

            if (parent != null) {
                PropogatePropertyChange(propertyName);
            }
        }

        /// <summary>
        /// Returns true for any stored key, even one holding null.
        /// </summary>
        protected bool Has([CallerMemberName] string memberName = null) {
            lock (values) {
                return this.values.ContainsKey(memberName);
            }
        }

        /// <summary>
        /// Uses the outermost member only, with the same cast behaviour as the other stored-value
        /// Get.
        /// </summary>
        public T Get<T>(Expression<Func<T>> expr, T defaultValue = default(T)) {
            string keyName = GetMemberName(expr);

            object value;
            T val;
            lock (values) {
                if (this.values.TryGetValue(keyName, out value)) {
                    val = (T) value;
                } else {
                    val = defaultValue;
                }
            }

            return val;
        }

        private string GetMemberName<T>(Expression<Func<T>> expr) {
            return GetMemberExpressionFromExpression(expr).Member.Name;
        }

        /// <summary>
        /// Tracks each name this object is held under. Example: held as "A" and "B",
        /// SetParent(null, "A") keeps the parent, and SetParent(null, "B") then clears it. A
        /// non-null parent replaces the field but keeps names added earlier.
        /// </summary>
        public void SetParent(ViewModelBase parent, string myName) {
            if (parent == null) {
                myNames.Remove(myName);
                if (myNames.Count == 0) {
                    this.parent = null;
                }
            } else {
                this.parent = parent;
                myNames.Add(myName);
            }
        }

        /// <summary>
        /// Example: a child held as "Child" that raises "Name" gives the parent "Child.Name". If
        /// that parent is held as "Outer", its own parent gets "Outer.Child.Name".
        /// </summary>
        private void PropogatePropertyChange(string memberName) {
            foreach (var myName in myNames) {
                parent.ChildPropertyChanged(myName + "." + memberName);
            }
        }

        /// <summary>
        /// Only reactions run here, not PropertyChanged, each in its own try, so a failing reaction
        /// is logged and the rest still run. The dotted name then climbs further. All of this runs
        /// on the thread that raised the child's change.
        /// </summary>
        private void ChildPropertyChanged(string name) {
            if (memberNameReactions != null) {
                List<Action> reactions = null;
                if (memberNameReactions.TryGetValue(name, out reactions)) {
                    foreach (var reaction in reactions) {
                        try {
                            reaction.Invoke();
                        } catch (Exception ex) {
                            logger.Error(ex, "Reaction to property change: {0}, failed with error.", name);
                        }
                    }
                }
            }

            if (parent != null) {
                PropogatePropertyChange(name);
            }
        }

        public void SetResources(ResourceManager manager) {
            this.resources = manager;
        }

        /// <summary>
        /// Looks up CurrentUICulture at call time. Without a manager the fixed fallback text comes
        /// back; a name the manager lacks yields null from ResourceManager.GetString.
        /// </summary>
        protected string GetResource(string resourceName) {
            if (this.resources != null) {
                var culture = System.Globalization.CultureInfo.CurrentUICulture;
                string resourceStr = resources.GetString(resourceName, culture);

                return resourceStr;
            } else {
                return "No resources set.";
            }
        }

        /// <summary>
        /// RaisePropertyChangedEvent passes this when posting through RunInUi.
        /// </summary>
        public bool UsingOutlookUiThread { get; set; }

        /// <summary>
        /// Each read returns GetIsInDesignMode for a new DependencyObject.
        /// </summary>
        public static bool IsInDesignModeStatic {
            get {
                if (!_isInDesignMode.HasValue) {
                    var prop = DesignerProperties.IsInDesignModeProperty;
                    _isInDesignMode = (bool) DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement)).Metadata.DefaultValue;
                }

                return DesignerProperties.GetIsInDesignMode(new DependencyObject());
            }
        }
 
        /// <summary>
        /// Makes a deep copy. The runtime type needs a public parameterless constructor, because
        /// CloneObject uses Activator.CreateInstance.
        /// </summary>
        public static T Clone<T>(T obj) where T : ViewModelBase {
            return (T)CloneObject(obj);
        }

        /// <summary>
        /// Overwrites every non-null source value on the destination and replaces its reactions.
        /// </summary>
        public virtual void CopyTo(ViewModelBase destination) {
            CopyTo(this, destination, false);
        }

        /// <summary>
        /// Only plain values already present are left alone; lists and view models are copied
        /// regardless.
        /// </summary>
        public void CopyToIfMissing(ViewModelBase destination) {
            CopyTo(this, destination, true);
        }

        /// <summary>
        /// Snapshots the source under its lock, then writes outside it through the destination's
        /// Set, so destination previews, the read-only check and change events all apply. Null
        /// source values are skipped, leaving the destination's values as they were.
        /// </summary>
        private static object CopyTo(ViewModelBase obj, ViewModelBase copy, bool onlyIfMissing = false) {
            List<KeyValuePair<string, object>> pairs;
            lock (obj.values) {
                pairs = obj.values.ToList();
            }
            foreach (var origKV in pairs) {
                var value = origKV.Value;
                if (value != null) {
                    var valueType = value.GetType();
                    var listValue = value as System.Collections.IList;
                    var vmBaseValue = value as ViewModelBase;

                    // Lists are refilled in place, so the destination must already hold a list
                    // under the same key or this fails. View model items are cloned and other
                    // items shared.
                    if (listValue != null) {
                        System.Collections.IList copiedList;
                        lock (copy.values) {
                            copiedList = copy.values[origKV.Key] as System.Collections.IList;
                        }
                        copiedList.Clear();
                        foreach (var item in listValue) {
                            if (item is ViewModelBase) {
                                copiedList.Add(CloneObject(item as ViewModelBase));
                            } else {
                                copiedList.Add(item);
                            }
                        }
                    } else if (vmBaseValue != null) {
                        // Each nested view model is cloned recursively, and Set makes the copy its
                        // parent.
                        copy.Set(CloneObject(vmBaseValue), origKV.Key);
                    } else if (!onlyIfMissing) {
                        copy.Set(value, origKV.Key);
                    } else if (!copy.Has(origKV.Key)) {
                        copy.Set(value, origKV.Key);
                    }
                }
            }

            // Copied after the values, so a read-only source still fills a fresh copy.
            copy.isReadOnly = obj.isReadOnly;
            if (obj.memberNameReactions != null) {
                // Gives the copy new lists holding the same delegates, so each reaction still acts
                // on whatever it captured when registered, and the destination's own reactions are
                // replaced. calculationGetters is not copied, so a copy's calculated getters
                // register again on their first call.
                copy.memberNameReactions = new Dictionary<string, List<Action>>();
                foreach (var kvPair in obj.memberNameReactions) {
                    List<Action> newReactions = new List<Action>();
                    copy.memberNameReactions[kvPair.Key] = newReactions;
                    newReactions.AddRange(kvPair.Value);
                }
            }

            // Do not set the parents on copy. Parent gets set when the child sets this as it's parent.
            copy.resources = obj.resources;
            return copy;
        }

        /// <summary>
        /// The instance constructor runs first, so UsingOutlookUiThread reflects the thread doing
        /// the cloning.
        /// </summary>
        private static object CloneObject(ViewModelBase obj) {
            var type = obj.GetType();
            var copy = (ViewModelBase) Activator.CreateInstance(type);

            return CopyTo(obj, copy);
        }

        /// <summary>
        /// Counts the open DisableReactionsToken objects; reactions are looked up only while it is
        /// below 1.
        /// </summary>
        int disableReactionsCounter;

        /// <summary>
        /// Increments on construction and decrements once, on the first Dispose, so nested tokens
        /// stack and disposing one token twice is harmless.
        /// </summary>
        private class DisableReactionsToken : IDisposable {
            ViewModelBase vm;
            public DisableReactionsToken(ViewModelBase vm) {
                this.vm = vm;
                Interlocked.Increment(ref vm.disableReactionsCounter);
            }

            #region IDisposable Support
            private bool disposedValue = false; // To detect redundant calls

            protected virtual void Dispose(bool disposing) {
                if (!disposedValue) {
                    if (disposing) {
                        Interlocked.Decrement(ref vm.disableReactionsCounter);
                    }

                    disposedValue = true;
                }
            }

            public void Dispose() {
                Dispose(true);
            }
            #endregion
        }

        /// <summary>
        /// Meant for a using block; reactions resume once every token handed out has been disposed.
        /// </summary>
        protected IDisposable DisableReactions() {
            return new DisableReactionsToken(this);
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes child view models and collection items first, then clears state. Afterwards
        /// children and deferredChanges are null, so Set stops tracking children and later deferred
        /// off-thread raises are dropped. memberNameReactions is emptied but kept, and stored
        /// values and PropertyChanged subscribers stay.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposedValue) {
                if (disposing) {
                    if (children != null) {
                        foreach (var child in children.Values) {
                            var childVm = child as ViewModelBase;
                            var enumerableVMs = child as IEnumerable<ViewModelBase>;

                            if (childVm != null) {
                                childVm.Dispose();
                            }

                            if (enumerableVMs != null) {
                                foreach (var entry in enumerableVMs) {
                                    entry?.Dispose();
                                }
                            }
                        }
                    }

                    this.children?.Clear();
                    this.children = null;
                    this.parent = null;
                    this.memberNameReactions?.Clear();
                    this.deferredChanges = null;
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose() {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
    }
}
