using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Intel.Composite.Interface.Properties;
using System.Security.Permissions;

namespace Intel.Composite.Interface
{

#region Event broker related

    /// <summary>
    /// Serves the same purpose as the CompositePresentationEvent of of (Prism) but is simplier.
    /// Publish/subscribe broker.
    /// </summary>
    /// <typeparam name="TPayload"></typeparam>
    public class CompositeEvent<TPayload> : EventBase
    {
        private readonly object _syncLock = new object();

        private IDispatcherFacade uiDispatcher;

        /// <summary>
        /// Property that returns the UI dispatcher used by this event to marshall calls to a subscriber that is on the UI thread.
        /// </summary>
        private IDispatcherFacade UIDispatcher
        {
            get
            {
                // Created on first use, which the final Subscribe overload triggers only for
                // UIThread subscriptions. Later UIThread subscriptions share the same instance.
                if (uiDispatcher == null)
                {
                    uiDispatcher = new DefaultDispatcher();
                }
                return uiDispatcher;
            }
        }
        /// <summary>
        /// Subscribe to an event.  For now there are no subscription options, so the subscriber will always receive all events
        /// published on a background thread that is not the thread the event was published on.
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <returns>A token that can be passed back to the Unsubscribe method to remove the subscription</returns>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action)
        {
            // Default delivery is on a background thread with the action held weakly, so a closure
            // with no other reference can be collected and silently stop receiving events.
            return Subscribe(action, ThreadOption.BackgroundThread, false);
        }

        /// <summary>
        /// Subscribe to an event.  
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <param name="threadOption">one of the ThreadOption enumeration values</param>
        /// <returns>A token that can be passed back to the Unsubscribe method to remove the subscription</returns>
        private SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        /// <summary>
        /// Publish an event to the event broker.  Each subscription may have different publishing strategies.
        /// </summary>
        /// <param name="payload"></param>
        public virtual void Publish(TPayload payload)
        {
            lock (_syncLock)
            {
                base.InternalPublish(payload);
            }
        }

        /// <summary>
        /// Remove the subscription.  If the subscriber is not found, returns without doing anything.
        /// </summary>
        /// <param name="subscriber"></param>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (Subscriptions)
            {
                // Every subscription this class creates is an EventSubscription<TPayload> or
                // derives from it, which the Cast relies on. Only the first match is removed, so
                // an action subscribed twice needs two calls.
                IEventSubscription eventSubscription =
                    (from evt in Subscriptions.Cast<EventSubscription<TPayload>>()
                     where evt.Action == subscriber
                     select evt).FirstOrDefault();

                if (eventSubscription != null)
                {
                    Subscriptions.Remove(eventSubscription);
                }
            }
        }

        /// <summary>
        /// Determines if the subscriber is subscribed to the publisher
        /// </summary>
        /// <param name="subscriber">action for which subscription is being checked</param>
        /// <returns>true if there is at least one subscription</returns>
        private bool Contains(Action<TPayload> subscriber)
        {
            IEventSubscription eventSubscription;
            lock (Subscriptions)
            {
                eventSubscription = (from evt in Subscriptions.Cast<EventSubscription<TPayload>>()
                                     where evt.Action == subscriber
                                     select evt).FirstOrDefault();

            }
            return (eventSubscription != null);

        }

        /// <summary>
        /// Subscribe to an event. 
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <param name="keepSubscriberReferenceAlive">When using a strong action a reference of the action is stored so it is not garbage collected.
        /// When using a weak action a weak reference is stored. When keepSubscriberReferenceAlive is false, if you pass as action a non-static
        /// method or lambda expression using any local variable (closure), the action instance will be garbage collected when it goes out of
        /// scope. True if the subscriber object is to be held with a strong reference, false if the subscriber reference should be kept
        /// with a weak reference
        /// </param>
        /// <returns>A token that can be passed back to the Unsubscribe method to remove the subscription</returns>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.BackgroundThread, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Subscribe to an event. 
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <param name="threadOption">one of the ThreadOption enumeration values</param>
        /// <param name="keepSubscriberReferenceAlive">When using a strong action a reference of the action is stored so it is not garbage collected.
        /// When using a weak action a weak reference is stored. When keepSubscriberReferenceAlive is false, if you pass as action a non-static
        /// method or lambda expression using any local variable (closure), the action instance will be garbage collected when it goes out of
        /// scope. True if the subscriber object is to be held with a strong reference, false if the subscriber reference should be kept
        /// with a weak reference
        /// </param>
        /// <returns>A token that can be passed back to the Unsubscribe method to remove the subscription</returns>
        private SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Subscribe to an event.
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <param name="threadOption">one of the ThreadOption enumeration values</param>
        /// <param name="keepSubscriberReferenceAlive">When using a strong action a reference of the action is stored so it is not garbage collected.
        /// When using a weak action a weak reference is stored. When keepSubscriberReferenceAlive is false, if you pass as action a non-static
        /// method or lambda expression using any local variable (closure), the action instance will be garbage collected when it goes out of
        /// scope. True if the subscriber object is to be held with a strong reference, false if the subscriber reference should be kept
        /// with a weak reference
        /// </param>
        /// <param name="filter">Filter predicate.</param>
        /// <returns>A token that can be passed back to the Unsubscribe method to remove the subscription</returns>
        protected SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {            
            IDelegateReference actionReference =
                new DelegateReference(action, keepSubscriberReferenceAlive);

            IDelegateReference filterReference;
            if (filter != null)
            {
                // The reference flag applies to the filter as well, so a weakly held filter
                // closure can be collected independently of the action.
                filterReference = new DelegateReference(filter, keepSubscriberReferenceAlive);
            }
            else
            {
                // With no filter every payload passes. The shared predicate is a static field that
                // lives as long as the type, so holding it strongly costs nothing.
                filterReference = new DelegateReference(_alwaysTrue, true);
            }

            EventSubscription<TPayload> subscription = null;
            switch (threadOption)
            {               
                case ThreadOption.PublisherThread:
                    subscription = new EventSubscription<TPayload>(actionReference, filterReference);
                    break;
                case ThreadOption.BackgroundThread:
                    subscription = new BackgroundEventSubscription<TPayload>(actionReference, filterReference);
                    break;
                case ThreadOption.UIThread:
                    subscription = new DispatcherEventSubscription<TPayload>(actionReference, filterReference, UIDispatcher);
                    break;
                // Any value outside the three known options falls back to delivery on the
                // publisher thread.
                default:
                    subscription = new EventSubscription<TPayload>(actionReference, filterReference);
                    break;
            }

            SubscriptionToken token = null;
            // Taken here and in Publish, so a subscription is never added while a publish runs on
            // this instance.
            lock (_syncLock)
            {
                token = base.InternalSubscribe(subscription); ;
            }
            return token;
        }

        /// <summary>
        /// Static in a generic class, so there is one predicate per closed TPayload type.
        /// </summary>
        private static readonly Predicate<TPayload> _alwaysTrue = param0 => true;
    }

    /// <summary>
    /// Serves the same purpose as the CompositePresentationEvent of of (Prism) but is simplier.
    /// Publish/subscribe broker for synchronous event only.
    /// </summary>
    /// <typeparam name="TPayload"></typeparam>
    public class SyncCompositeEvent<TPayload> : CompositeEvent<TPayload>
    {
        /// <summary>
        /// Subscribe to an event. 
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <returns></returns>
        public override SubscriptionToken Subscribe(Action<TPayload> action)
        {
            // Overrides the background-thread default, so handlers run on the thread that calls
            // Publish.
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        /// <summary>
        /// Subscribe to an event. 
        /// </summary>
        /// <param name="action">The action the subscriber invokes to handle the event</param>
        /// <param name="keepSubscriberReferenceAlive">When using a strong action a reference of the action is stored so it is not garbage collected.
        /// When using a weak action a weak reference is stored. When keepSubscriberReferenceAlive is false, if you pass as action a non-static
        /// method or lambda expression using any local variable (closure), the action instance will be garbage collected when it goes out of
        /// scope. True if the subscriber object is to be held with a strong reference, false if the subscriber reference should be kept
        /// with a weak reference
        /// </param>
        /// <returns></returns>
        public override SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            // Same publisher-thread delivery as the single-argument overload; only the reference
            // strength varies.
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }       
    }

    /// <summary>
    /// BeginInvoke has an empty body, so a call routed through this instance runs nothing.
    /// </summary>
    public class DefaultDispatcher : IDispatcherFacade
    {
        public void BeginInvoke(Delegate method, object arg)
        {
        }
    }    

    [Serializable]
    public class EventBrokerException : Exception
    {
        /// <summary>
        /// Each default is kept when the matching constructor argument is null, so the properties
        /// never return null from a constructed instance.
        /// </summary>
        private readonly string _typeRequested = "not provided";
        private readonly string _discriminatoryTypeRequested = "not provided";
        private readonly string _discriminatoryObjectRequested = "not provided";
        private readonly string _messageStart = "not provided";

        /// <summary>
        /// Used when a request to get an event fails.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="innerException"></param>
        public EventBrokerException(string messageStart, Type typeRequested, Exception innerException)
            : this(messageStart, typeRequested, null, null, innerException)
        {
        }

        /// <summary>
        /// Used when a request to get an event by discriminator type fails.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="innerException"></param>
        public EventBrokerException(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, Exception innerException)
            : this(messageStart, typeRequested, discriminatoryTypeRequested,
            null, innerException)
        {
        }

        /// <summary>
        /// Used when a request to get an event by discriminator instance fails.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="discriminatoryObjectRequested"></param>
        /// <param name="innerException"></param>
        public EventBrokerException(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, object discriminatoryObjectRequested, Exception innerException)
            : base(CreateMessage(messageStart, typeRequested, discriminatoryTypeRequested, discriminatoryObjectRequested, innerException), null)
        {
            // Only the short Name is stored, e.g. "List`1" for List<int>, while the message
            // formats the Type itself, which prints the full name with its arguments.
            if (typeRequested != null)
            {
                this._typeRequested = typeRequested.Name;
            }

            if (discriminatoryTypeRequested != null)
            {
                this._discriminatoryTypeRequested = discriminatoryTypeRequested.Name;
            }

            if (discriminatoryObjectRequested != null)
            {
                this._discriminatoryObjectRequested = discriminatoryObjectRequested.ToString();
            }

            if (messageStart != null)
            {
                this._messageStart = messageStart;
            }
        }

        public string TypeRequested
        {
            get
            {
                return this._typeRequested;
            }
        }

        public string DiscriminatoryTypeRequested
        {
            get
            {
                return this._discriminatoryTypeRequested;
            }
        }

        public string DiscriminatoryObjectRequested
        {
            get
            {
                return this._discriminatoryObjectRequested;
            }
        }

        public string MessageStart
        {
            get
            {
                return this._messageStart;
            }
        }

        protected EventBrokerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must match the ones GetObjectData writes, or deserialization fails.
            this._typeRequested = info.GetString("_typeRequested");
            this._discriminatoryTypeRequested = info.GetString("_discriminatoryTypeRequested");
            this._discriminatoryObjectRequested = info.GetString("_discriminatoryObjectRequested");
            this._messageStart = info.GetString("_messageStart");
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Checked before base.GetObjectData so that a null info reports this parameter name.
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);

            info.AddValue("_typeRequested", this._typeRequested, typeof(string));
            info.AddValue("_discriminatoryTypeRequested", this._discriminatoryTypeRequested, typeof(string));
            info.AddValue("_discriminatoryObjectRequested", this._discriminatoryObjectRequested, typeof(string));
            info.AddValue("_messageStart", this._messageStart, typeof(string));
        }

        /// <summary>
        /// Builds the message of the event broker exception.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="discriminatoryObjectRequested"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        private static string CreateMessage(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, object discriminatoryObjectRequested, Exception innerException)
        {
            // Only the outermost inner message is used; the chain below it is not walked, unlike
            // ServiceRegistryException.
            string innerExceptionMessage = innerException != null ? innerException.Message : null;
            // The array fills placeholders {0} to {4} of OperationFailure in this order, and null
            // entries format as empty text.
            return string.Format(CultureInfo.CurrentCulture, Resources.OperationFailure, new object[] { messageStart, typeRequested, discriminatoryTypeRequested, discriminatoryObjectRequested, innerExceptionMessage });
        }
    }

#endregion
#region hosting process

    [Serializable]
    public class MultipleException : Exception
    {
        /// <summary>
        /// The sequence is enumerated several times, by Count and foreach here and again in
        /// CreateMultipleExceptionMsg, so a lazy sequence must yield the same items each time. A
        /// null sequence throws from Count before any field is set.
        /// </summary>
        public MultipleException(IEnumerable<Exception> innerExceptions)
            : base(CreateMultipleExceptionMsg(innerExceptions))
        {
            // The count includes null entries but the loop skips them, so nulls leave the trailing
            // slots null and InnerExceptionCount above the number of real exceptions. For example
            // {a, null, b} gives count 3 and the array {a, b, null}.
            int count = innerExceptions.Count();
            int i = 0;
            // An empty sequence leaves the array null and the count zero. InnerExceptions then
            // returns null, and serialization stores a null array.
            if (count > 0)
            {
                _innerExceptionCount = count;
                _innerExceptions = new Exception[count];
                foreach (Exception e in innerExceptions)
                {
                    if (e != null)
                    {
                        _innerExceptions[i] = e;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the message of the exception based on the list of exceptions that caused the problem.
        /// </summary>
        /// <param name="innerExceptions">Collection of Exception objects </param>
        /// <returns>The message listing each of the exceptions.</returns>
        private static string CreateMultipleExceptionMsg(IEnumerable<Exception> innerExceptions)
        {
            StringBuilder errorMsg = new StringBuilder();
            int count = innerExceptions.Count();
            int i = 0;
            if (count > 0)
            {
                foreach (Exception e in innerExceptions)
                {
                    if (e != null)
                    {
                        errorMsg.AppendLine(string.Format("Exception {0} message: {1}", (i+1), e.Message));
                        i++;
                    }
                }
            }

            // The header goes in after the loop because i, the number of non-null exceptions, is
            // known only then, so it matches the numbered lines. For example {a, null, b} with
            // messages "x" and "y" gives "There are 2 exceptions.", the InnerExeptions line, then
            // "Exception 1 message: x" and "Exception 2 message: y".
            errorMsg.Insert(0, string.Format("There are {0} exceptions.\r\nSee InnerExeptions for details.\r\n", i));
            return errorMsg.ToString();
        }

        /// <summary>
        /// Builds up a message with each of the inner exceptions.
        /// </summary>
        /// <returns>An error message.</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.ToString());
            //now add the inner exceptions
            for (int i = 0; i < _innerExceptionCount; i++)
            {
                // Null slots are skipped, but the printed number follows the slot index.
                if (_innerExceptions[i] != null)
                {
                    builder.AppendFormat("\r\nInner Exception {0}:\r\n", i + 1);
                    builder.AppendLine(_innerExceptions[i].ToString());
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Another name for ToString() used when debugging using IronPython
        /// </summary>
        /// <returns>A detail string representation.</returns>
        [CLSCompliant(false)]
        public string __repr__()
        {
            return ToString();
        }

        public int InnerExceptionCount 
        { 
            get { return _innerExceptionCount; }
            // Must not exceed the length of the stored array, or InnerExceptions and ToString
            // throw. Any value above zero with no array throws as well.
            internal set { _innerExceptionCount = value; }
            
        }

        public Exception[] InnerExceptions
        {
            get
            {
                Exception[] exceptions = null;
                // Returns null rather than an empty array when there are no inner exceptions.
                // Otherwise it returns a copy, so callers cannot change the stored array.
                if (_innerExceptionCount > 0)
                {
                    exceptions = new Exception[_innerExceptionCount];
                    _innerExceptions.CopyTo(exceptions, 0);
                }
                return exceptions;
            }
        }
        protected MultipleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _innerExceptions = (Exception[])info.GetValue("_innerExceptions", typeof(Exception[]));
            // These keys must match the ones GetObjectData writes, or deserialization fails.
            _innerExceptionCount = info.GetInt32("_innerExceptionCount");
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);
            info.AddValue("_innerExceptions", _innerExceptions, typeof(Exception[]));
            info.AddValue("_innerExceptionCount", _innerExceptionCount, typeof(int));
        }

        /// <summary>
        /// Holds the list of exceptions this exception was built from.
        /// </summary>
        private Exception[] _innerExceptions;

        private int _innerExceptionCount;
    }
#endregion

#region Service registry related
    [Serializable]
    public class ServiceRegistryException : Exception
    {
        /// <summary>
        /// Each default is kept when the matching constructor argument is null, so the properties
        /// never return null from a constructed instance.
        /// </summary>
        private readonly string _typeRequested = "not provided";
        private readonly string _discriminatoryTypeRequested = "not provided";
        private readonly string _discriminatoryObjectRequested = "not provided";
        private readonly string _messageStart = "not provided";

        /// <summary>
        /// Used when a request to get a service is made but no registration exists.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="innerException"></param>
        public ServiceRegistryException(string messageStart, Type typeRequested, Exception innerException)
            : this(messageStart, typeRequested, null, null, innerException)
        {  
        }

        /// <summary>
        /// Used when a request to get a named service is made but no registration exists.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="innerException"></param>
        public ServiceRegistryException(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, Exception innerException)
            : this(messageStart, typeRequested, discriminatoryTypeRequested,
            null, innerException)
        {  
        }

        /// <summary>
        /// Used when a request to get a service resolved with a Discriminator is made but no registration exists.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="discriminatoryObjectRequested"></param>
        /// <param name="innerException"></param>
        public ServiceRegistryException(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, object discriminatoryObjectRequested, Exception innerException)
            : base(CreateMessage(messageStart, typeRequested, discriminatoryTypeRequested, discriminatoryObjectRequested, innerException), innerException)
        {
            if (typeRequested != null)
            {
                this._typeRequested = typeRequested.Name;
            }

            if (discriminatoryTypeRequested != null)
            {
                this._discriminatoryTypeRequested = discriminatoryTypeRequested.Name;
            }

            if (discriminatoryObjectRequested != null)
            {
                this._discriminatoryObjectRequested = discriminatoryObjectRequested.ToString();
            }

            if (messageStart != null)
            {
                this._messageStart = messageStart;
            }
        }

        public string TypeRequested
        {
            get
            {
                return this._typeRequested;
            }
        }

        public string DiscriminatoryTypeRequested
        {
            get
            {
                return this._discriminatoryTypeRequested;
            }
        }

        public string DiscriminatoryObjectRequested
        {
            get
            {
                return this._discriminatoryObjectRequested;
            }
        }

        public string MessageStart
        {
            get
            {
                return this._messageStart;
            }
        }

        protected ServiceRegistryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These keys must match the ones GetObjectData writes, or deserialization fails.
            this._typeRequested = info.GetString("_typeRequested");
            this._discriminatoryTypeRequested = info.GetString("_discriminatoryTypeRequested");
            this._discriminatoryObjectRequested = info.GetString("_discriminatoryObjectRequested");
            this._messageStart = info.GetString("_messageStart");
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            base.GetObjectData(info, context);

            info.AddValue("_typeRequested", this._typeRequested, typeof(string));
            info.AddValue("_discriminatoryTypeRequested", this._discriminatoryTypeRequested, typeof(string));
            info.AddValue("_discriminatoryObjectRequested", this._discriminatoryObjectRequested, typeof(string));
            info.AddValue("_messageStart", this._messageStart, typeof(string));
        }

        /// <summary>
        /// Builds the message of the service registry exception.
        /// </summary>
        /// <param name="messageStart"></param>
        /// <param name="typeRequested"></param>
        /// <param name="discriminatoryTypeRequested"></param>
        /// <param name="discriminatoryObjectRequested"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        private static string CreateMessage(string messageStart, Type typeRequested, Type discriminatoryTypeRequested, object discriminatoryObjectRequested, Exception innerException)
        {
            string innerExceptionsMessages = string.Empty;
            // Walks the whole InnerException chain, writing each message followed by ';'. For
            // example, outer "A" with inner "B" gives "A;B;"; with no inner exception {4} is
            // empty.
            while (innerException != null)
            {
                innerExceptionsMessages += innerException.Message + ";";
                innerException = innerException.InnerException;
            }
            return string.Format(CultureInfo.CurrentCulture, Resources.OperationFailure, new object[] { messageStart, typeRequested, discriminatoryTypeRequested, discriminatoryObjectRequested, innerExceptionsMessages });
        }
    }
 #endregion

}
