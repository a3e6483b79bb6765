using System;
using System.Collections.Generic;
using System.Linq;

#region Event broker related
namespace Intel.Composite.Interface
{
    /// <summary>
    /// Hands out event instances by topic type, optionally keyed by a discriminator type, or by
    /// that type plus an instance. Per the member docs, a missing event is created rather than
    /// reported. EventBrokerException carries these same three request parts.
    /// </summary>
    public interface IEventBroker
    {
        /// <summary>
        /// Get an instance of the event, creating the event if it does not exist.
        /// </summary>
        /// <typeparam name="TEventTopic">The type of the topic/event.</typeparam>
        /// <returns>A new instance of the event.</returns>
        TEventTopic GetEvent<TEventTopic>() where TEventTopic : EventBase;

        /// <summary>
        /// Get an instance of the event; for that specific discriminator type.  The event is created
        /// if it does not exist.
        /// </summary>
        /// <typeparam name="TEventTopic">The type of the topic/event.</typeparam>
        /// <typeparam name="TDiscriminator">The discriminator type.</typeparam>
        /// <returns>A new instance of the event.</returns>
        TEventTopic GetEventByDiscriminator<TEventTopic, TDiscriminator>() where TEventTopic : EventBase;

        /// <summary>
        /// Get an instance of the event; discriminated by a discriminator object and a discriminator type.  The event is created
        /// if it does not exist.
        /// </summary>
        /// <typeparam name="TEventTopic">The type of the topic/event.</typeparam>
        /// <typeparam name="TDiscriminator">The discriminator type.</typeparam>
        /// <param name="discriminator">The discriminator that was used when the event was created.</param>
        /// <returns>A new instance of the event.</returns>
        TEventTopic GetEventByDiscriminatorInstance<TEventTopic, TDiscriminator>(Object discriminator)
            where TEventTopic : EventBase;

    }
    /// <summary>
    /// This interface enables a kind of publisher to offer an execution strategy by which to publish event payloads to subscribers.
    /// </summary>
    /// <remarks>
    /// This is an internal interface for use only by event publishers (e.g. CompositeEvent). This interface may be
    /// reconsidered or removed from subsequent releases.
    /// </remarks>
    public interface IEventSubscription
    {
        /// <summary>
        /// Returns an Action&lt;object[]&gt; that attempts to publish the payload to a subscriber.
        /// </summary>
        /// <returns>The execution strategy to use in order to publish the event to the subscriber.</returns>
        /// <remarks>
        /// You can obtain a new instance of a strategy for each event to be published or re-use the same strategy for further events.
        /// If you re-use the strategy instance, you must ensure the invocation list of the action is identical since the strategy
        /// may cache this invocation list.
        /// </remarks>
        Action<object[]> GetExecutionStrategy();

        /// <summary>
        /// CompositeEvent obtains the token from InternalSubscribe when the subscription is added.
        /// </summary>
        SubscriptionToken SubscriptionToken { get; set; }
    }
    /// <summary>
    /// CompositeEvent hands this to DispatcherEventSubscription for UIThread subscriptions, and the
    /// method is to be invoked with the single arg. Without one, CompositeEvent uses
    /// DefaultDispatcher, whose BeginInvoke does nothing.
    /// </summary>
    public interface IDispatcherFacade
    {
        void BeginInvoke(Delegate method, object arg);
    }
#endregion

    public interface IHostingProcess
    {
        /// <summary>
        /// The priority is passed through as given; what order it implies is up to the
        /// implementation.
        /// </summary>
        void RegisterOnShutdown(OnShutdown callBack, int priority);
    }

    public interface IHostingProcessPrivate
    {
        /// <summary>
        /// Starting shutdown sits on this separate interface; IHostingProcess only registers
        /// callbacks.
        /// </summary>
        void OnShutdown();
    }
#region modules related
    public interface IModuleCatalog
    {
        /// <summary>
        /// Gets all the <see cref="ModuleInfo"/> classes that are in the catalog.
        /// </summary>
        /// <value>An <see cref="IEnumerable{ModuleInfo}"/> of <see cref="ModuleInfo"/>.</value>
        IEnumerable<ModuleInfo> Modules { get; }

        /// <summary>
        /// Returns the dependencies for the <paramref name="moduleInfo"/> module.
        /// </summary>
        /// <param name="moduleInfo">The module for which the dependencies are retrieved.</param>
        /// <returns>A collection of the dependent modules.</returns>
        IEnumerable<ModuleInfo> GetDependentModules(ModuleInfo moduleInfo);

        /// <summary>
        /// Returns the complete a list of modules, including dependencies, based on the given initial modules.
        /// </summary>
        /// <param name="modules">The collection of modules implied. This list does not have to have its dependencies set.</param>
        /// <returns>A collection of modules that includes the given <paramref name="modules"/>, and all of their dependents.</returns>
        IEnumerable<ModuleInfo> CompleteListWithDependencies(IEnumerable<ModuleInfo> modules);

        /// <summary>
        /// Initializes the catalog, which may load and validate the modules.
        /// </summary>
        /// <remarks>
        /// If Initialize was already invoked on this instance, this method does nothing.
        /// </remarks>
        void Initialize();

    }

    /// <summary>
    /// Represents a loadable module.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Notifies the module that it has been initialized.
        /// </summary>
        void Initialize();
    }

    /// <summary>
    /// Exposes the same ModuleInfo list shape as IModuleCatalog.Modules, plus the registered
    /// services described by ServiceInfo.
    /// </summary>
    public interface IServiceInfo
    {
        /// <summary>
        /// Gets all the <see cref="ModuleInfo"/> classes that are in the catalog.
        /// </summary>
        /// <value>An <see cref="IEnumerable{ModuleInfo}"/> of <see cref="ModuleInfo"/>.</value>
        IEnumerable<ModuleInfo> Modules { get; }

        IEnumerable<ServiceInfo> Services { get; }
    }
#endregion
    /// <summary>
    /// Delegate for processes to register their exit depencies.
    /// </summary>
    /// <param name="process">The process exiting.</param>
    public delegate void OnShutdown(IHostingProcess process);

    /// <summary>
    /// CompositeEvent wraps both actions and filters in this, passing keepSubscriberReferenceAlive.
    /// With false, the target is held weakly and can be collected.
    /// </summary>
    public interface IDelegateReference
    {
        Delegate Target { get; }
    }

}
