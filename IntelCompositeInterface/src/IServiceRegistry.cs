using System;

namespace Intel.Composite.Interface
{
    /// <summary>
    /// WhenAvailable is the first member and so has value 0, which makes it the default for any
    /// field or variable of this type that is never set. Putting another member first changes that
    /// default.
    /// </summary>
    public enum InitializationMode { WhenAvailable, OnDemand }

    ///<summary>
    /// Generic Identifier Function Delegate: this Identifier should be used in order to register the service instance or 
    /// register the service type with a discriminator which is its instance parameter ie. TDiscriminatorParameter
    /// overriding this function will help in identifying the TDiscriminatorParameter when its Type is passed -  which is more common.
    /// Note: Identifiers is used across all the extensions - In cases where a discriminator is associated with the services - 
    /// ones that are associated and filtered by type at the time of retrieval. This identifier would be used to get a specify instance of those.
    /// This will help achieve finer control with extensions that are being loaded to provide or consume services at the time of 
    /// getting these services by finding the one that matches with all the Attributes ( or metadata or otherwise ) 
    /// that are specified in the registry and those that are using discriminators as parameter and 
    /// and those extensions that are using static type discrimination.
    ///</summary>
    /// <typeparam name="T">Type for the Obj( parameter) </typeparam>
    /// <param name="obj">Instance associated with that type for registration and / or resolution </param>
    /// <returns>string: Unique Identifier corresponding to that Type of the parameter</returns>
    public delegate string Identifier<T>(T obj);
    /// <summary>
    /// Shutdown callback with no arguments and no result, so a handler gets no context about what
    /// is shutting down and cannot report back through the call.
    /// </summary>
    public delegate void OnShutdown();

  
    /// <summary>
    /// Central contract for registering services and resolving them by type, by name, by
    /// discriminator type or by discriminator instance. Each Get method has a Try counterpart. The
    /// Get form states its failures as exceptions in its documentation. The Try form returns a bool
    /// and hands back the instance and any exception through out parameters. Generic lookups
    /// require TService to be a reference type. Registration only requires TServiceImpl to derive
    /// from TService, so value-type services can be registered generically even though they cannot
    /// be fetched through the generic lookups. Every lookup and type registration ends in a params
    /// array of constructor arguments. A caller passing no arguments gets an empty array rather
    /// than null, and a single argument that is itself an object[] is taken as the whole array.
    /// </summary>
    public interface IServiceRegistry
    {
        /// <summary>
        /// Gets a service instance of the specified type.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the specified service.</returns>
        /// <exception cref="ArgumentException">Service found but
        /// arguments passed are not compatible with the constructor</exception>
        /// <exception cref="ArgumentException">Service not found</exception>
        /// <exception cref="ApplicationException">Expection in constructing an instance</exception>
        TService GetService<TService>(params object[] initArgs)
            where TService : class;

        /// <summary>
        /// Tries to get a service instance of the specified type.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <param name="ret">An instance of the specified service.</param> 
        /// <param name="ex">Any exception that occured while retrieving the service</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>true if the service is found and its instance has been successfully
        /// initialized, otherwise false</returns>
        bool TryGetService<TService>(out TService ret, out Exception ex, params object[] initArgs)
            where TService : class;

        /// <summary>
        /// Non-generic version of GetService. Gets a service instance 
        /// of the specified type.
        /// </summary>
        /// <param name="TService">Service type.</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the specified service.</returns>
        object GetService(Type TService, params object[] initArgs);

        /// <summary>
        /// Non-generic version of TryGetService. Tries to get a service 
        /// instance of the specified type.
        /// </summary>
        /// <param name="TService">Service type.</param>
        /// <param name="ret">An instance of the specified service.</param>
        /// <param name="ex">Exception occured while trying to retrieve the service</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>true if successful, otherwise false</returns>
        bool TryGetService(Type TService, out object ret, out Exception ex, params object[] initArgs);

        /// <summary>
        /// Gets a service instance of type TService which has a discriminator of type TDiscriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TDiscriminator">Type of service discriminator.</typeparam>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the service.</returns>
/// <exception cref="ArgumentException">Service type not registered</exception>
        /// <exception cref="ArgumentException">Service found but
        /// arguments passed are not compatible with the constructor</exception>
        /// <exception cref="ArgumentException">Service not found</exception>
        /// <exception cref="ApplicationException">expception while constructing instance</exception>
        TService GetServiceByDiscriminator<TService, TDiscriminator>(params object[] initArgs)
            where TService : class;

        /// <summary>
        /// Tries to get a service instance of type TService which has a discriminator of type TDiscriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TDiscriminator">Type of service discriminator.</typeparam>
        /// <param name="ret">An instance of the service.</param>
        /// <param name="ex">Exception occured while trying to retrieve the service</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>true if successful, otherwise false</returns>
        bool TryGetServiceByDiscriminator<TService, TDiscriminator>(out TService ret, out Exception ex ,params object[] initArgs)
            where TService : class;


        /// <summary>
        /// Gets a service instance of type TService which has a discriminator of type TDiscriminator.
        /// This is the non-generic version of GetServiceByDiscriminator.
        /// </summary>
        /// <param name="TService">Service type.</param>
        /// <param name="TDiscriminator">Type of service discriminator.</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param> 
        /// <returns>An instance of the service.</returns> 
        object GetServiceByDiscriminator(Type TService,
            Type TDiscriminator, params object[] initArgs);

        /// <summary>
        /// Tries to get a service instance of type TService which has a discriminator of type TDiscriminator.
        /// This is the non-generic version of GetServiceByDiscriminator.
        /// </summary>
        /// <param name="TService">Service type.</param>
        /// <param name="TDiscriminator">Type of service discriminator.</param>
        /// <param name="ret">An instance of the service.</param>
        /// <param name="ex">Exception occured while trying to retrieve the service</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param> 
        /// <returns>true if successful, otherwise false</returns>
        bool TryGetServiceByDiscriminator(Type TService,
            Type TDiscriminator, out object ret, out Exception ex ,params object[] initArgs);

        /// <summary>
        /// This method will retrieve a service of the specified type of the TDiscriminator discriminator type
        /// and which has the string representation of its associated instance parameter the same as the string representation
        /// of the discriminatorInstance passed at the time of retrieval
        /// </summary>
        /// <typeparam name="TService">Type of the service to be retrieved</typeparam>
        /// <typeparam name="TDiscriminator">Type of the discriminator associated with those TServices</typeparam>
        /// <param name="initArgs">Constructor Arguments</param>
        /// <param name="discriminatorInstance">instance of the TDiscriminator which would be used finally to verify a match and get a TService</param>
        /// <exception cref="ArgumentException">Service type not registered</exception>
        /// <exception cref="ArgumentException">Service found but
        /// arguments passed are not compatible with the constructor</exception>
        /// <exception cref="ArgumentException">Service not found</exception>
        /// <exception cref="ApplicationException">Expection in constructing an instance</exception>
        bool TryGetServiceByDiscriminatorInstance<TService, TDiscriminator>(
            TDiscriminator discriminatorInstance, out TService ret, out Exception ex, params object[] initArgs)
            where TService : class
            where TDiscriminator : class;

        /// <summary>
        /// This is the non-generic version of GetServiceByDiscriminatorInstance
        /// </summary>
        /// <param name="TService">Type of  the service to be retrieved</param>
        /// <param name="TDiscriminator">Type of the discriminator associated with service</param>
        /// <param name="discriminatorInstance">Instance which would be used when matched with the identifier function associated with those specific 
        /// services that are associated with that discriminators of that kind and whose instance is of the same type as discriminatorinstancetype - the 
        /// instances are then compared using these identifier functions to find a match and then that corresponding service is returned</param>
        /// <param name="initArgs">Constructor args in case of instantiation</param>
        /// <returns>Service Instance</returns>
        object GetServiceByDiscriminatorInstance(Type TService,
            Type TDiscriminator, object discriminatorInstance, params object[] initArgs);

        /// <summary>
        /// This is the non-generic version of TryGetServiceByDiscriminatorInstance
        /// </summary>
        /// <param name="TService">Type of  the service to be retrieved</param>
        /// <param name="TDiscriminator">Type of the discriminator associated with service</param>
        /// <param name="discriminatorInstance">Instance which would be used when matched with the identifier function associated with those specific 
        /// services that are associated with that discriminators of that kind and whose instance is of the same type as discriminatorinstancetype - the 
        /// instances are then compared using these identifier functions to find a match and then that corresponding service is returned</param>
        /// <param name="initArgs">Constructor args in case of instantiation</param>
        /// <returns>true if successful, otherwise false</returns>
        /// <exception cref="ArgumentException">Service type not registered</exception>
        /// <exception cref="ArgumentException">Service found but
        /// arguments passed are not compatible with the constructor</exception>
        /// <exception cref="ArgumentException">Service not found</exception>
        /// <exception cref="ApplicationException">Expection in constructing an instance</exception>
        bool TryGetServiceByDiscriminatorInstance(Type TService,
            Type TDiscriminator, object discriminatorInstance, out object ret , out Exception ex ,params object[] initArgs);

        /// <summary>
        /// Gets a service instance of type TService which has a
        /// discriminator instance compatible with TDiscriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TDiscriminator">Type of discriminator object.</typeparam>
        /// <param name="discriminatorInstance">Instance of the service discriminator.</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the service.</returns>
        /// <exception cref="ArgumentException">Service type not registered</exception>
        /// <exception cref="ArgumentException">Service found but
        /// arguments passed are not compatible with the constructor</exception>
        /// <exception cref="ArgumentException">Service not found</exception>
        /// <exception cref="ApplicationException">Expection in constructing an instance</exception>
        TService GetServiceByDiscriminatorInstance<TService, TDiscriminator>(object discriminatorInstance, params object[] initArgs)
            where TService : class where TDiscriminator : class;

        /// <summary>
        /// Gets a service instance of type TService which has a discriminator
        /// instance compatible with TDiscriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TDiscriminator">Type of the discriminator object.</typeparam>
        /// <param name="discriminatorInstance">Discriminator instance which is associated with the service.</param>
        /// <param name="ret">An instance of the specified service.</param>
        /// <param name="ex">exception while retrieving service</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>true if successful, otherwise false</returns>
        bool TryGetServiceByDiscriminatorInstance<TService, TDiscriminator>(
            object discriminatorInstance, out TService ret , out Exception ex,params object[] initArgs)
            where TService : class
            where TDiscriminator : class;

        /// <summary>
        /// Non-generic version of GetService. Gets the service instance 
        /// by service name.
        /// </summary>
        /// <param name="TService">Service Name</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the specified service.</returns>
        object GetServiceByName(string TService, params object[] initArgs);

        /// <summary>
        /// Non-generic version of GetService. Gets the service instance 
        /// by service name and discriminator type.
        /// </summary>
        /// <param name="TService">Service Name</param>
        /// <param name="TDiscriminator">Discriminator Type Name</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the specified service.</returns>
        object GetServiceByNameAndDiscriminatorType(string TService, string TDiscriminator,
            params object[] initArgs);

        /// <summary>
        /// Non-generic version of GetService. Gets the service instance 
        /// by service name and discriminator instance.
        /// </summary>
        /// <param name="TService">Service Name</param>
        /// <param name="TDiscriminator">Discriminator Type Name</param>
        /// <param name="discriminatorInstance">Instance of the service discriminator.</param>
        /// <param name="initArgs">Any parameters to pass to constructor
        /// if a new instance of the service needs to be created.</param>
        /// <returns>An instance of the specified service.</returns>
        object GetServiceByNameAndDiscriminatorInstance(string TService, string TDiscriminator, object discriminatorInstance,
            params object[] initArgs);

        /// <summary>
        /// Registers a type of a service with the service registry.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TServiceImpl">Type that implements the service type.</typeparam>
        /// <param name="multiplicity">Service multiplicity type.</param>
        /// <param name="defaultConstrArgs">Default arguments
        /// to pass to the service when a new instance
        /// is created.</param>
        void RegisterServiceType<TService, TServiceImpl>(
            EMultiplicity multiplicity, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

        /// <summary>
        /// Registers a type of a service with the service registry.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TServiceImpl">Type that implements the service type.</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="multiplicity">Service multiplicity type.</param>
        /// <param name="defaultConstrArgs">Default arguments to pass to
        /// the service constructor when a new instance of the service
        /// needs to be created.</param>
        void RegisterServiceType<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

        /// <summary>
        /// Registers a type of a service with the service registry
        /// using an instance discriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TServiceImpl">Type that implements the service type.</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="multiplicity">Service multiplicity type.</param>
        /// <param name="discriminatorInstanceMatch">Function that determines
        /// if the service discriminator of the passed instance matches
        /// the discriminator expected by the service.</param>
        /// <param name="defaultConstrArgs">Default arguments to pass to
        /// the service constructor when a new instance
        /// of the service needs to be created.</param>
        void RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, Predicate<TDiscriminator> discriminatorInstanceMatch, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

      /// <summary>
        /// Registers a type of a service with the service registry
        /// using an instance discriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TServiceImpl">Type that implements the service type.</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="multiplicity">Service multiplicity type.</param>
        /// <param name="discriminatorInstanceMatch">Delegate function that determines
        /// if the service discriminator of the passed instance matches
        /// the discriminator expected by the service.</param>
        ///<param name="discriminatorUniqueIdentifier">A delegate that represents an Unique String 
        ///representation identifier for the corresponding  discriminatorinstance which the 
        ///the service is going to be registered with . If not provided the ToString() representation
        ///of the discriminatorinstance would be used for identification</param>
        ///<param name="defaultConstrArgs">Default arguments to pass to
        /// the service constructor when a new instance
        /// of the service needs to be created.</param>
        void RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity,Predicate<TDiscriminator> discriminatorInstanceMatch, Identifier<TDiscriminator> discriminatorUniqueIdentifier, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

        /// <summary>
        /// Overload that takes an identifier but no match predicate. Together with the predicate
        /// overloads and the params-only overload, which delegate a call binds to depends on the
        /// static type of its second argument. A Predicate&lt;TDiscriminator&gt; or a lambda
        /// returning bool selects the predicate overload. An Identifier&lt;TDiscriminator&gt; or a
        /// lambda returning string selects this one. A delegate held in a variable typed as object
        /// or Delegate matches neither and falls through to the params-only overload as a
        /// constructor argument. Keep identifiers typed as Identifier&lt;TDiscriminator&gt; at the
        /// call site so they are not silently passed to the service constructor.
        /// </summary>
        void RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, Identifier<TDiscriminator> discriminatorUniqueIdentifier, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

        /// <summary>
        /// Registers a type of a service with the service registry
        /// using an instance discriminator.
        /// </summary>
        /// <typeparam name="TService">Service type.</typeparam>
        /// <typeparam name="TServiceImpl">Type that implements the service type.</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="multiplicity">Service multiplicity type.</param>
        /// <param name="defaultConstrArgs">Default arguments to pass to
        /// the service constructor when a new instance
        /// of the service needs to be created.</param>
        void RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, params object[] defaultConstrArgs)
            where TServiceImpl : TService;

        /// <summary>
        /// Registers a service instance with the service registry.
        /// </summary>
        /// <typeparam name="TService">Service type</typeparam>
        /// <param name="serviceInstance">Service instance to register.</param>
        void RegisterServiceInstance<TService>(TService serviceInstance);

        /// <summary>
        /// Registers a service instance with the service registry.
        /// </summary>
        /// <typeparam name="TService">Service type</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="serviceInstance">Service instance to register.</param>
        void RegisterServiceInstance<TService, TDiscriminator>(
            TService serviceInstance);

        /// <summary>
        /// Registers a service instance with the service registry
        /// usng an instance discriminator.
        /// </summary>
        /// <typeparam name="TService">Service type</typeparam>
        /// <typeparam name="TDiscriminator">Discriminator type.</typeparam>
        /// <param name="serviceInstance">Service instance to register.</param>
        /// <param name="discriminatorInstance">Discriminator instance to pair to the service instance.</param>
        void RegisterServiceInstanceByDiscriminator<TService, TDiscriminator>(
            TService serviceInstance, TDiscriminator discriminatorInstance)
            where TDiscriminator : class;

        /// <summary>
        /// Takes the service object itself, typed as Object, rather than a discriminator instance
        /// or a type. Any reference can be passed, including null, and nothing in the signature
        /// ties it to a TService. The bool result reports whether a removal happened, so a caller
        /// that needs the entry gone must check it rather than assume success.
        /// </summary>
        bool RemoveServiceInstanceByDiscriminatorInstance (Object service);
    }

    /// <summary>
    /// PublisherThread is the first member and so the default value (0). Code that leaves a
    /// ThreadOption unset gets PublisherThread, not a UI or background thread.
    /// </summary>
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    /// <summary>
    /// Members take ascending values in declaration order, from NotStarted as 0 up to Initialized
    /// as 4, so the list reads as a progression. Any code that compares states numerically or
    /// stores the numbers depends on this order. Inserting or reordering members shifts those
    /// values. NotStarted is the default for an unset field.
    /// </summary>
    public enum ModuleState { NotStarted, LoadingTypes, ReadyForInitialization,
        Initializing, Initialized }
}
