/*
 * Wraps a Unity container as a service registry. Callers register service types or existing
 * objects, optionally under a discriminator, and later resolve them by type, by type name, by
 * discriminator type or by a discriminator instance. A discriminator type becomes a Unity
 * registration name through its ToString text, so registration and lookup meet on the same string.
 * Discriminator instances take a separate path: an IdentityAndPredicateRegistry picks the matching
 * registration, and a ServiceInstancesCache keyed by identity strings holds singletons and
 * directly stored objects. Every container call is made inside lock(_unityContainer), and the
 * interface methods wrap failures in ServiceRegistryException, with the Try variants returning
 * false and handing the wrapped exception back through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Intel.Composite.Interface;
using Microsoft.Practices.Unity;

namespace Intel.Composite.ServiceRegistry
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets code in another AppDomain hold a proxy to this
    /// registry and call it by reference instead of receiving a copy. The interface members below
    /// are implemented explicitly, so callers reach them only through an IServiceRegistry or
    /// IServiceInfo reference.
    /// </summary>
    public class ServiceRegistry : MarshalByRefObject, IServiceRegistry, IServiceInfo
    {
        /// <summary>
        /// ServiceRegistry constructor.
        /// </summary>
        public ServiceRegistry(IUnityContainer unityContainer)
        {
            // This constructor adopts the caller's container and registers only IServiceInfo with
            // it. _iapRegistry and _serviceCache get their values from their field initializers.
            _unityContainer = unityContainer;

            lock (_unityContainer)
            {
                _unityContainer.RegisterInstance<IServiceInfo>(this); 
            }
        }

        /// <summary>
        /// Builds a private container and registers this object under both interfaces, so any type
        /// resolved from the container can take the registry itself as a constructor dependency.
        /// </summary>
        public ServiceRegistry()
        {
            _iapRegistry = new IdentityAndPredicateRegistry();
            _serviceCache = new ServiceInstancesCache();

            _unityContainer = new UnityContainer();

            lock (_unityContainer)
            {
                _unityContainer.RegisterInstance<IServiceRegistry>(this);
                _unityContainer.RegisterInstance<IServiceInfo>(this); 
            }
        }

        /// <summary>
        /// Rewrites the array in place, so afterwards the caller's defaultConstrArgs array holds
        /// InjectionParameter objects wherever it held DefaultParameter&lt;T&gt; values. A null
        /// element makes the helper throw ArgumentNullException.
        /// </summary>
        void _ReplaceDefaultParameterInList(Object[] list)
        {
            for (int i = 0; i < list.Length; i++)
                list[i] = _ReplaceDefaultParameterWithInjectionParameter(list[i]);
        }

        /// <summary>
        /// Turns a DefaultParameter&lt;T&gt; into an InjectionParameter declared as type T,
        /// carrying the object's Value property read by reflection. Any other non-null value is
        /// returned unchanged. The explicit type lets Unity match the constructor parameter by T
        /// rather than by the runtime type of the value.
        /// </summary>
        static object _ReplaceDefaultParameterWithInjectionParameter(Object parameter)
        {
            Object ret = parameter;
            // A null is rejected because it has no runtime type from which a constructor parameter
            // could be matched.
            if (parameter != null)
            {
                Type parameterType = parameter.GetType();
                // This requires the exact generic definition DefaultParameter<>. A non-generic
                // class derived from DefaultParameter<int>, for example, reports IsGenericType
                // false and passes through untouched.
                if (parameterType.IsGenericType && parameterType.GetGenericTypeDefinition() == typeof(DefaultParameter<>))
                {
                    Type paraRealType = parameter.GetType().GetGenericArguments()[0];
                    ret = new InjectionParameter(paraRealType, parameterType.GetProperty("Value").GetValue(parameter, null));
                }
            }
            else
                throw new ArgumentNullException("Parameter override does not work for null values." +
                             "Indicate the parameter type explicitly using a properly configured instance of the DefaultParameter<T> classes.");

            return ret;
        }


        /// <summary>
        /// Turns a flat name/value array into Unity ParameterOverride objects that are applied at
        /// resolve time. For example, { "port", 8080, "host", "a" } gives two overrides, port=8080
        /// and host="a". An empty array returns null, which the resolve methods treat as having no
        /// overrides. Each value goes through _ReplaceDefaultParameterWithInjectionParameter, so a
        /// null value throws ArgumentNullException.
        /// </summary>
        ParameterOverride[] _ComposeConstructParamOverrideList(Object[] parameters)
        {
            ParameterOverride[] constructorParameterOverrides = null;
            if (parameters.Length > 0)
            {
                // An odd count, such as 3, sets valid to false. The loop then never runs, and the
                // method throws the ArgumentException below.
                bool valid = ((parameters.Length % 2) == 0);
                var constructorParameters = new List<ParameterOverride>(parameters.Length / 2);
                //Validate: if odd number or type of parameter is not string, not a valid input.
                for (int i = 0; valid && i < parameters.Length; i += 2)
                {
                    // The check compares the exact runtime type with string, so only a
                    // System.String name is accepted as the first element of a pair.
                    valid = (parameters[i].GetType() == typeof(string));
                    if (!valid)
                        break;

                    constructorParameters.Add(new ParameterOverride(parameters[i] as string, _ReplaceDefaultParameterWithInjectionParameter(parameters[i + 1])));
                }
                if (!valid)
                    throw new ArgumentException("Constructor Parameter Override -- The Optional parameters should come in pairs: a string (the Parameter Name in the constructor signature) and the value.");

                // The result array is sized to the pairs actually added; for example, 4 inputs
                // give 2 overrides.
                constructorParameterOverrides = new ParameterOverride[constructorParameters.Count];
                constructorParameters.CopyTo(constructorParameterOverrides);
            }
            return constructorParameterOverrides;
        }

        /// <summary>
        /// Builds the Unity registration name for a discriminator type from Type.ToString; for
        /// example, typeof(System.String) gives "System.String". Registration and lookup both call
        /// this method, so their names match.
        /// </summary>
        string _TDiscriminator2String(Type discriminatorType)
        {
            return discriminatorType.ToString();
        }

        //in singleton discriminatory service cache case, the discriminatory string uses hashcode instead of GetType().Name
        //this is because there could be multiple discriminatory instances of the same type.
        //the hashcode approach dicates that during the registration of service instances using the discriminatory 
        //service instance, and then later when the client tries to look for it, the two instances must the same
        //(in stead of just values being the same)
        string _DiscriminatorInstance2String(object discriminatorInstance)
        {
            // The key is the decimal text of GetHashCode, so a hash of 42 gives "42". A null
            // instance throws NullReferenceException here.
            return discriminatorInstance.GetHashCode().ToString();
        }

        /// <summary>
        /// Registers TServiceImpl for TService under the given name. Multiple keeps Unity's default
        /// transient lifetime, so each resolve builds a new object. Single, and any other
        /// multiplicity value through the default label, uses ContainerControlledLifetimeManager,
        /// so the container keeps one instance for that name. When defaultConstrArgs is given,
        /// InjectionConstructor makes Unity pick the constructor that matches those arguments and
        /// supply them.
        /// </summary>
        void _RegisterServiceType<TService, TServiceImpl>(EMultiplicity multiplicity, 
            object[] defaultConstrArgs, string discriminator)
            where TServiceImpl : TService
        {
            lock (_unityContainer)
            {
                switch (multiplicity)
                {
                    case EMultiplicity.Multiple:
                        if (defaultConstrArgs.Length == 0)
                            _unityContainer.RegisterType<TService, TServiceImpl>(discriminator);
                        else
                        {
                            // The in-place rewrite has to happen before the InjectionConstructor
                            // is built, because that constructor reads the array's current
                            // contents.
                            _ReplaceDefaultParameterInList(defaultConstrArgs);
                            _unityContainer.RegisterType<TService, TServiceImpl>(discriminator,
                                    new InjectionConstructor(defaultConstrArgs));
                        }
                        break;
                    case EMultiplicity.Single:
                    default:
                        if (defaultConstrArgs.Length == 0)
                            _unityContainer.RegisterType<TService, TServiceImpl>(discriminator,
                                new ContainerControlledLifetimeManager());
                        else
                        {
                            _ReplaceDefaultParameterInList(defaultConstrArgs);
                            _unityContainer.RegisterType<TService, TServiceImpl>(discriminator,
                                new ContainerControlledLifetimeManager(),
                                new InjectionConstructor(defaultConstrArgs));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves TService under a registration name, passing constructor overrides when initArgs
        /// is non-empty. The overrides are built before the lock is taken, so malformed initArgs
        /// throw without touching the container. Unity failures propagate to the caller.
        /// </summary>
        object _GetServiceWithDiscriminatoryType(Type TService, string discriminator, Object[] initArgs)
        {
            Object ret = null;

            ParameterOverride[] overrides = _ComposeConstructParamOverrideList(initArgs);
            lock (_unityContainer)
            {
                if (overrides == null)
                    ret = _unityContainer.Resolve(TService, discriminator);
                else
                    ret = _unityContainer.Resolve(TService, discriminator, overrides);
            }
            return ret;

        }

        /// <summary>
        /// This is the Try form of the named resolve. It returns false with ex null when nothing is
        /// registered under that type and name. It returns false with the exception when resolution
        /// or override parsing throws, and true with the object otherwise.
        /// </summary>
        bool _TryGetServiceWithDiscriminatoryType(Type TService, string discriminator, out Object ret, out Exception ex, Object[] initArgs)
        {
            ex = null;
            try
            {
                bool canResolve;
                lock (_unityContainer)
                {
                    canResolve = _unityContainer.IsRegistered(TService, discriminator);
                }
                if (canResolve)
                {
                    try
                    {
                        ret = _GetServiceWithDiscriminatoryType(TService, discriminator, initArgs);
                        return true;
                    }
                    catch (ResolutionFailedException e)
                    {
                        ex = e;
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
            }
            ret = null;
            return false;
        }

        /// <summary>
        /// (Internal use) Get a service using a discriminatory instance
        /// </summary>
        public TService GetServiceByDiscriminatorHelper<TService, TDiscriminator>(TDiscriminator discriminatorInstance,
            params Object[] initArgs) where TService : class
        {
            // Throwing wrapper over TryGetServiceByDiscriminatorHelper: a false result becomes an
            // ArgumentException naming the instance and its declared type. Its inner exception is
            // null when no registration matched. This method must stay public and be the only one
            // with this name, because the non-generic discriminator-instance methods find it with
            // Type.GetMethod(string).
            TService ret = default(TService);
            Exception ex;
            if (!TryGetServiceByDiscriminatorHelper<TService, TDiscriminator>(discriminatorInstance, out ret, out ex, initArgs))
                throw new ArgumentException(String.Format("No registration by discriminator matches provided discriminatory instance, or the implementation class was not successfully instantiated: {0}(type={1})",
                    discriminatorInstance, typeof (TDiscriminator)), ex);
            return ret;
        }

        /// <summary>
        /// (Internal Use) Tries to get the service using a discriminatory instance.
        /// </summary>
        /// <remarks>
        /// Should only be called after the registry has been composed
        /// </remarks>
        public bool TryGetServiceByDiscriminatorHelper<TService, TDiscriminator>(TDiscriminator discriminatorInstance,
            out TService ret, out Exception ex, params Object[] initArgs) where TService : class
        {
            // Lookup runs in two stages. First the instance's hash-code key is looked up directly
            // in the cache, which finds objects stored by RegisterServiceInstanceByDiscriminator;
            // the is-check discards an entry of another service type. Otherwise the registry
            // supplies the IdentityAndPredicate that was registered for TService and
            // TDiscriminator and accepts this instance, and the service comes from the cache or
            // from Unity under that registration's name.
            ex = null;
            ret = default(TService);

            string identity = String.Empty;
            string registrationString = String.Empty;
            bool isSingleton = false;
            // discriminatorInstance must not be null. The hash code is taken outside the try, so a
            // null throws NullReferenceException to the caller rather than producing a false
            // result.
            identity = _DiscriminatorInstance2String(discriminatorInstance);
            object temp = null;
            try
            {
                temp = _serviceCache.FindService(identity);
                if (temp is TService)
                    ret = temp as TService;
                else
                {
                    // A null result means no registration accepted the instance, and the method
                    // returns false with ex still null.
                    IdentityAndPredicate<TDiscriminator> crit = _iapRegistry.GetIdentityAndPredicate<TService, TDiscriminator>(discriminatorInstance);

                    if (crit != null)
                    {
                        // The singleton key joins the registration's identity text for this
                        // instance with its registration string. For example, identity text "A"
                        // and registration string "R" give the key "AR", so one registration
                        // caches one object per distinct identity.
                        identity = crit.IdFunc(discriminatorInstance) + crit.RegistrationString;
                        registrationString = crit.RegistrationString;
                        isSingleton = crit.IsSingleton;

                        temp = _serviceCache.FindService(identity);
                        if (temp != null)
                            ret = temp as TService;
                        else if (_TryGetServiceWithDiscriminatoryType(typeof (TService), registrationString, out temp, out ex, initArgs))
                        {
                            ret = temp as TService;
                            if (isSingleton)
                                _serviceCache.CacheService(identity, temp);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            catch (Exception e)
            {
                // An exception from the cache, the predicate registry or the identity function is
                // reported through ex together with a false result.
                ex = e;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unnamed counterpart of _GetServiceWithDiscriminatoryType: it resolves the default
        /// registration of TService, with overrides when initArgs is non-empty.
        /// </summary>
        object _GetService(Type TService, Object[] initArgs)
        {
            Object ret = null;
            ParameterOverride[] overrides = _ComposeConstructParamOverrideList(initArgs);
            lock (_unityContainer)
            {
                if (overrides == null)
                    ret = _unityContainer.Resolve(TService);
                else
                    ret = _unityContainer.Resolve(TService, overrides);
            }
            return ret;
        }

        /// <summary>
        /// Same contract as _TryGetServiceWithDiscriminatoryType, but checked against the unnamed
        /// registration. An unregistered type gives false with ex null.
        /// </summary>
        bool _TryGetService(Type TService, out Object ret, out Exception ex, Object[] initArgs)
        {
            ex = null;
            try
            {
                bool canResolve;
                lock (_unityContainer)
                {
                    canResolve = _unityContainer.IsRegistered(TService);
                }
                if (canResolve)
                {
                    try
                    {
                        ret = _GetService(TService, initArgs);
                        return true;
                    }
                    catch (ResolutionFailedException e)
                    {
                        ex = e; ;
                    }
                }
            }
            catch (Exception e)
            {
                ex = e;
            }
            ret = null;
            return false;
        }
        
        /// <summary>
        /// Stores the IdentityAndPredicate so that instance lookups can find it, then registers the
        /// implementation in Unity under the predicate's registration string. The Unity
        /// registration is always Multiple. The iap's IsSingleton flag is honoured instead by the
        /// cache in TryGetServiceByDiscriminatorHelper, which keys each object by instance
        /// identity.
        /// </summary>
        void _RegisterServiceWithIdentityAndPredicateByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            Object[] defaultConstrArgs, IdentityAndPredicate<TDiscriminator> iap)
            where TServiceImpl : TService
        {
            _iapRegistry.AddIdentityAndPredicate<TService, TDiscriminator>(iap);
            //use the iap registration string as the discriminatory string for the Unity container
            string discrStr = iap.RegistrationString;
            _RegisterServiceType<TService, TServiceImpl>(EMultiplicity.Multiple, defaultConstrArgs, discrStr);
        }

        /// <summary>
        /// Type.GetType is tried first; for a name without an assembly part, it searches only the
        /// calling assembly and mscorlib. After that, each assembly loaded in the current AppDomain
        /// is searched in turn, and the first match is returned. The StringBuilder collects the
        /// scanned assembly names for the error message when nothing matches, so a name that is not
        /// assembly-qualified needs its defining assembly already loaded.
        /// </summary>
        private Type _GetType(String typeName)
        {
            Type type = null;

            type = Type.GetType(typeName);
            if (type == null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                Type t = null;
                foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    sb.AppendLine(asm.GetName().Name);
                    t = asm.GetType(typeName);
                    if (t != null)
                        return t;
                }

                throw new ArgumentException(string.Format("Failed to resolve Type \"{0}\" in all loaded assemblies:\n{1}\nPlease supply \"assembly-qualified name\" of the type and deploy its assembly.",
                    typeName, sb.ToString()));
            }
            return type;
        }

        #region IServiceRegistry Members

        /// <summary>
        /// Unnamed resolve by runtime type. Any failure, whether from override parsing or from
        /// Unity, is rethrown wrapped in ServiceRegistryException together with this signature
        /// text.
        /// </summary>
        object IServiceRegistry.GetService(Type TService, params Object[] initArgs)
        {
            Object tempRet = null;
            try
            {
                tempRet = _GetService(TService, initArgs);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("GetService(Type TService, params object[] initArgs)", TService, e);
            }
            return tempRet;
        }

        /// <summary>
        /// IsRegistered is checked before resolving, so an unregistered type gives false instead of
        /// letting Unity try to build it. On failure, ex is replaced by a ServiceRegistryException
        /// whose inner exception is the original one, or null when the type was not registered.
        /// </summary>
        bool IServiceRegistry.TryGetService(Type TService, out Object ret, out Exception ex, Object[] initArgs)
        {
            ret = null;
            bool ok = _TryGetService(TService, out ret, out ex, initArgs);
            if (!ok)
                ex = new ServiceRegistryException("TryGetService(Type TService, out object ret, out Exception ex, object[] initArgs)", TService, ex);

            return ok;
        }

        /// <summary>
        /// The as-cast yields null rather than throwing if the resolved object is not a TService.
        /// </summary>
        TService IServiceRegistry.GetService<TService>(params Object[] initArgs)
        {
            TService ret = default(TService);
            try
            {
                ret = _GetService(typeof(TService), initArgs) as TService;
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("GetService < typeName >(params object[] initArgs)", typeof(TService), e);
            }
            return ret;
        }
        bool IServiceRegistry.TryGetService<TService>(out TService ret, out Exception ex, Object[] initArgs)
        {
            ret = default(TService);
            Object temp;
            bool ok = _TryGetService(typeof(TService), out temp, out ex, initArgs);
            if (ok)
                ret = temp as TService;
            else
                ex = new ServiceRegistryException("TryGetService<TService>(out TService ret, out Exception ex, object[] initArgs)", typeof(TService), ex);
            return ok;
        }
        /// <summary>
        /// Looks up the registration named after the discriminator type. This matches entries made
        /// by RegisterServiceType&lt;TService, TServiceImpl, TDiscriminator&gt; and
        /// RegisterServiceInstance&lt;TService, TDiscriminator&gt;.
        /// </summary>
        object IServiceRegistry.GetServiceByDiscriminator(Type TService, Type TDiscriminator, params Object[] initArgs)
        {
            Object ret = null;

            try
            {
                string discrStr = _TDiscriminator2String(TDiscriminator);
                ret = _GetServiceWithDiscriminatoryType(TService, discrStr, initArgs);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("GetServiceByDiscriminator(Type TService, Type TDiscriminator, params object[] initArgs)", TService, TDiscriminator, e);
            }
            return ret;
        }

        /// <summary>
        /// Try form of the discriminator-type lookup, with the same false and ex behaviour as
        /// TryGetService.
        /// </summary>
        bool IServiceRegistry.TryGetServiceByDiscriminator(Type TService, Type TDiscriminator, out Object ret, out Exception ex, params Object[] initArgs)
        {
            bool ok = false;
            ret = null;

            string discrStr = _TDiscriminator2String(TDiscriminator);
            ok = _TryGetServiceWithDiscriminatoryType(TService, discrStr, out ret, out ex, initArgs);

            if (!ok)
                ex = new ServiceRegistryException("TryGetService(Type TService, Type TDiscriminator, out object ret, out Exception ex, params object[] initArgs)", TService, TDiscriminator, ex);

            return ok;
        }

        TService IServiceRegistry.GetServiceByDiscriminator<TService, TDiscriminator>(params Object[] initArgs)
        {
            TService ret = default(TService);

            try
            {
                string discrStr = _TDiscriminator2String(typeof(TDiscriminator));
                ret = _GetServiceWithDiscriminatoryType(typeof(TService), discrStr, initArgs) as TService;
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("GetServiceByDiscriminator<typeName, TDiscriminator>(params object[] initArgs)", typeof(TService), typeof(TDiscriminator), e);
            }
            return ret;
        }

        bool IServiceRegistry.TryGetServiceByDiscriminator<TService, TDiscriminator>(out TService ret, out Exception ex, params Object[] initArgs)
        {
            ret = default(TService);

            string discrStr = _TDiscriminator2String(typeof(TDiscriminator));
            Object temp;
            bool ok = _TryGetServiceWithDiscriminatoryType(typeof(TService), discrStr, out temp, out ex, initArgs);

            if (ok)
                ret = temp as TService;
            else
                ex = new ServiceRegistryException("TryGetService<TService, TDiscriminator>(out TService ret, out Exception ex, params object[] initArgs)", typeof(TService), typeof(TDiscriminator), ex);

            return ok;
        }

        /// <summary>
        /// Reflection turns the runtime Type arguments into a closed
        /// GetServiceByDiscriminatorHelper&lt;TService, TDiscriminator&gt; and invokes it. An
        /// exception thrown inside the helper reaches the catch as a TargetInvocationException.
        /// MakeGenericMethod throws if TService is not a reference type, because the helper
        /// constrains TService to class.
        /// </summary>
        object IServiceRegistry.GetServiceByDiscriminatorInstance(Type TService, Type TDiscriminator, Object discriminatorInstance, params Object[] initArgs)
        {
            Object ret = null;
            try
            {
                MethodInfo implMethod = this.GetType().GetMethod("GetServiceByDiscriminatorHelper");
                MethodInfo genMethod = implMethod.MakeGenericMethod(TService, TDiscriminator);
                ret = genMethod.Invoke(this, new object[] { discriminatorInstance, initArgs });
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException(String.Format("GetServiceByDiscriminator({0}, {1}, object discriminatorInstance,  params object[] initArgs)",
                    TService, TDiscriminator), null, null, e);
            }
            return ret;
        }


        /// <summary>
        /// Invoke writes the helper's out values back into the argument array, so slots 1 and 2
        /// hold ret and ex after the call. The initial values placed there only fill the slots.
        /// This path has no try, so a reflection error propagates to the caller.
        /// </summary>
        bool IServiceRegistry.TryGetServiceByDiscriminatorInstance(Type TService, Type TDiscriminator, object discriminatorInstance, out object ret, out Exception ex, params object[] initArgs)
        {
            bool ok = false;
            ret = null;
            ex = null;

            MethodInfo ImplMethod = this.GetType().GetMethod("TryGetServiceByDiscriminatorHelper");
            MethodInfo GenMethod = ImplMethod.MakeGenericMethod(TService, TDiscriminator);

            Object[] outParams = new Object[] { discriminatorInstance, ret, ex, initArgs };
            ok = (bool)GenMethod.Invoke(this, outParams);

            if (ok)
                ret = outParams[1];
            else
            {
                Exception e = outParams[2] as Exception;
                ex = new ServiceRegistryException(String.Format("TryGetServiceByDiscriminator({0}, {1}, object discriminatorInstance,  out object ret, out Exception ex, params object[] initArgs)",
                    TService, TDiscriminator), null, null, e);
            }
            return ok;
        }

        /// <summary>
        /// The generic form calls the helper directly, without reflection, and wraps any failure.
        /// When no registration matched, the inner exception is null.
        /// </summary>
        bool IServiceRegistry.TryGetServiceByDiscriminatorInstance<TService, TDiscriminator>(TDiscriminator discriminatorInstance, out TService ret, out Exception ex, params Object[] initArgs)
        {
            bool ok = false;
            ret = default(TService);
            ok = TryGetServiceByDiscriminatorHelper(
                discriminatorInstance, out ret, out ex, initArgs);
            if (!ok)
                ex = new ServiceRegistryException("TryGetServiceByDiscriminator<TService, TDiscriminator>(TDiscriminator discriminatorInstance, out TService ret, out Exception ex, params object[] initArgs)", typeof(TService), typeof(TDiscriminator), ex);

            return ok;
        }

        /// <summary>
        /// Takes an untyped instance and casts it with as, so an instance that is not a
        /// TDiscriminator becomes null. The helper then fails on it, and that failure is wrapped in
        /// ServiceRegistryException here.
        /// </summary>
        TService IServiceRegistry.GetServiceByDiscriminatorInstance<TService, TDiscriminator>(object discriminatorInstance, params Object[] initArgs)
        {
            TService ret = default(TService);

            try
            {
                ret = GetServiceByDiscriminatorHelper<TService, TDiscriminator>(
                        discriminatorInstance as TDiscriminator, initArgs);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("GetServiceByDiscriminatorInstance<typeName, TDiscriminator>(object discriminatorInstance, params object[] initArgs)", typeof(TService), typeof(TDiscriminator), discriminatorInstance, e);
            }
            return ret;
        }
        /// <summary>
        /// Untyped-instance variant of the overload above. discriminatorInstance has to be a
        /// TDiscriminator for the as-cast to give the helper a non-null instance.
        /// </summary>
        bool IServiceRegistry.TryGetServiceByDiscriminatorInstance<TService, TDiscriminator>(object discriminatorInstance, out TService ret, out Exception ex, params object[] initArgs)
        {
            bool ok = false;
            ret = default(TService);
            ok = TryGetServiceByDiscriminatorHelper(
                discriminatorInstance as TDiscriminator, out ret, out ex, initArgs);
            if (!ok)
                ex = new ServiceRegistryException("TryGetServiceByDiscriminator<TService, TDiscriminator>(object discriminatorInstance, out TService ret, out Exception ex, params object[] initArgs)", typeof(TService), typeof(TDiscriminator), ex);

            return ok;
        }

        /// <summary>
        /// Resolves the type name through _GetType, then behaves like the unnamed GetService. A
        /// name that cannot be resolved also arrives wrapped in ServiceRegistryException.
        /// </summary>
        object IServiceRegistry.GetServiceByName(String TService, params Object[] initArgs)
        {
            Object ret = null;
            try
            {
                Type tService = _GetType(TService);
                ret = _GetService(tService, initArgs);

            }
            catch (Exception e)
            {
                throw new ServiceRegistryException(string.Format("GetServiceByName(\"{0}\", params object[] initArgs)", TService), null, e);
            }
            return ret;
        }

        /// <summary>
        /// Both names are turned into Types first. The discriminator Type then becomes a
        /// registration name exactly as in the typed overloads, so the name must denote the same
        /// Type that was used at registration.
        /// </summary>
        object IServiceRegistry.GetServiceByNameAndDiscriminatorType(String TService, String TDiscriminator, params Object[] initArgs)
        {
            Object ret = null;
            try
            {
                Type tService = _GetType(TService);
                Type tDiscriminator = _GetType(TDiscriminator);
                string discrStr = _TDiscriminator2String(tDiscriminator);
                ret = _GetServiceWithDiscriminatoryType(tService, discrStr, initArgs);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException(string.Format("GetServiceByNameAndDiscriminatorType(\"{0}\", \"{1}\", params object[] initArgs)", TService, TDiscriminator), null, null, e);
            }
            return ret;
        }

        /// <summary>
        /// Name-based form of GetServiceByDiscriminatorInstance, reaching the generic helper
        /// through the same reflection path.
        /// </summary>
        object IServiceRegistry.GetServiceByNameAndDiscriminatorInstance(string TService, string TDiscriminator, object discriminatorInstance, params object[] initArgs)
        {
            Object ret = null;

            try
            {
                Type tService = _GetType(TService);
                Type tDiscriminator = _GetType(TDiscriminator);

                MethodInfo implMethod = this.GetType().GetMethod("GetServiceByDiscriminatorHelper");
                MethodInfo genMethod = implMethod.MakeGenericMethod(tService, tDiscriminator);
                ret = genMethod.Invoke(this, new object[] { discriminatorInstance, initArgs });
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException(String.Format("GetServiceByNameAndDiscriminatorInstance(\"{0}\", \"{1}\", object discriminatorInstance,  params object[] initArgs)",
                    TService, TDiscriminator), null, null, e);
            }
            return ret;
        }

        /// <summary>
        /// Applies the same lifetime and constructor rules as _RegisterServiceType, but calls the
        /// RegisterType overloads without a name. The result is the default mapping that GetService
        /// and GetServiceByName resolve.
        /// </summary>
        void IServiceRegistry.RegisterServiceType<TService, TServiceImpl>(EMultiplicity multiplicity, params Object[] defaultConstrArgs)
        {
            try
            {
                lock (_unityContainer)
                {
                    switch (multiplicity)
                    {
                        case EMultiplicity.Multiple:
                            if (defaultConstrArgs.Length == 0)
                                _unityContainer.RegisterType<TService, TServiceImpl>();
                            else
                            {
                                _ReplaceDefaultParameterInList(defaultConstrArgs);
                                _unityContainer.RegisterType<TService, TServiceImpl>(
                                        new InjectionConstructor(defaultConstrArgs));
                            }
                            break;
                        case EMultiplicity.Single:
                        default:
                            if (defaultConstrArgs.Length == 0)
                                _unityContainer.RegisterType<TService, TServiceImpl>(
                                        new ContainerControlledLifetimeManager());
                            else
                            {
                                _ReplaceDefaultParameterInList(defaultConstrArgs);
                                _unityContainer.RegisterType<TService, TServiceImpl>(
                                    new ContainerControlledLifetimeManager(),
                                    new InjectionConstructor(defaultConstrArgs));
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceType<typeName, TServiceImpl>(EMultiplicity)", typeof(TService), e);
            }
        }

        /// <summary>
        /// Named registration keyed by the discriminator type's ToString text, which the
        /// GetServiceByDiscriminator methods rebuild the same way.
        /// </summary>
        void IServiceRegistry.RegisterServiceType<TService, TServiceImpl, TDiscriminator>(EMultiplicity multiplicity, params Object[] defaultConstrArgs)
        {
            try
            {
                string discrStr = _TDiscriminator2String(typeof(TDiscriminator));
                _RegisterServiceType<TService, TServiceImpl>(multiplicity, defaultConstrArgs, discrStr);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceType<typeName, TServiceImpl, TDiscriminator>(EMultiplicity)", typeof(TService), typeof(TDiscriminator), e);
            }

        }

        /// <summary>
        /// The four RegisterServiceTypeByDiscriminator overloads differ only in what the
        /// IdentityAndPredicate is built from: a predicate, an identifier, both, or neither. Each
        /// passes multiplicity == Single as the singleton flag, so only Single enables caching in
        /// the instance lookup.
        /// </summary>
        void IServiceRegistry.RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, Predicate<TDiscriminator> discriminatorInstanceMatch, params Object[] defaultConstrArgs)
        {
            try
            {
                IdentityAndPredicate<TDiscriminator> iap = new IdentityAndPredicate<TDiscriminator>(discriminatorInstanceMatch,
                    multiplicity == EMultiplicity.Single);
                _RegisterServiceWithIdentityAndPredicateByDiscriminator<TService, TServiceImpl, TDiscriminator>(
                    defaultConstrArgs, iap);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceTypeByDiscriminator<typeName, TServiceImpl, TDiscriminator>(EMultiplicity, Predicate)", typeof(TService), typeof(TDiscriminator), e);
            }
        }

        void IServiceRegistry.RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, Identifier<TDiscriminator> discriminatorUniqueIdentifier, params Object[] defaultConstrArgs)
        {
            try
            {
                IdentityAndPredicate<TDiscriminator> iap = new IdentityAndPredicate<TDiscriminator>(
                    discriminatorUniqueIdentifier, multiplicity == EMultiplicity.Single);
                _RegisterServiceWithIdentityAndPredicateByDiscriminator<TService, TServiceImpl, TDiscriminator>(
                    defaultConstrArgs, iap);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceTypeByDiscriminator<typeName, TServiceImpl, TDiscriminator>(EMultiplicity, Predicate, Identifier)", typeof(TService), typeof(TDiscriminator), e);
            }
        }

        void IServiceRegistry.RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(
            EMultiplicity multiplicity, Predicate<TDiscriminator> discriminatorInstanceMatch, Identifier<TDiscriminator> discriminatorUniqueIdentifier, params Object[] defaultConstrArgs)
        {
            try
            {
                IdentityAndPredicate<TDiscriminator> iap = new IdentityAndPredicate<TDiscriminator>(
                    discriminatorUniqueIdentifier, discriminatorInstanceMatch, multiplicity == EMultiplicity.Single);
                _RegisterServiceWithIdentityAndPredicateByDiscriminator<TService, TServiceImpl, TDiscriminator>(
                    defaultConstrArgs, iap);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceTypeByDiscriminator<typeName, TServiceImpl, TDiscriminator>(EMultiplicity, Predicate, Identifier)", typeof(TService), typeof(TDiscriminator), e);
            }
        }


        /// <summary>
        /// The entry is built from the singleton flag alone; how such an entry matches instances is
        /// decided inside IdentityAndPredicate.
        /// </summary>
        void IServiceRegistry.RegisterServiceTypeByDiscriminator<TService, TServiceImpl, TDiscriminator>(EMultiplicity multiplicity, params object[] defaultConstrArgs)
        {
            try
            {
                IdentityAndPredicate<TDiscriminator> iap = new IdentityAndPredicate<TDiscriminator>(
                    multiplicity == EMultiplicity.Single);
                _RegisterServiceWithIdentityAndPredicateByDiscriminator<TService, TServiceImpl, TDiscriminator>(
                    defaultConstrArgs, iap);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceTypeByDiscriminator<typeName, TServiceImpl, TDiscriminator>(EMultiplicity)", typeof(TService), typeof(TDiscriminator), e);
            }
        }


        /// <summary>
        /// Registers an existing object as the unnamed TService mapping, so the container hands
        /// back this same object when TService is resolved without a name.
        /// </summary>
        void IServiceRegistry.RegisterServiceInstance<TService>(TService serviceInstance)
        {
            try
            {
                lock (_unityContainer)
                {
                    _unityContainer.RegisterInstance<TService>(serviceInstance);
                }

            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceInstance<typeName>(typeName)", typeof(TService), e);
            }
        }

        /// <summary>
        /// The object is registered under the discriminator type's string, so
        /// GetServiceByDiscriminator&lt;TService, TDiscriminator&gt; returns it.
        /// </summary>
        void IServiceRegistry.RegisterServiceInstance<TService, TDiscriminator>(TService serviceInstance)
        {
            try
            {
                string discrString = _TDiscriminator2String(typeof(TDiscriminator));
                lock (_unityContainer)
                {
                    _unityContainer.RegisterInstance<TService>(discrString, serviceInstance);
                }

            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceInstance<typeName, TDiscriminator>(typeName)", typeof(TService), typeof(TDiscriminator), e);
            }

        }

        /// <summary>
        /// The object is stored only in the cache, under the discriminator instance's hash-code
        /// key, and not in Unity, so only the discriminator-instance lookups find it. The key does
        /// not include TService. A lookup for another service type rejects the entry through the
        /// is-check in TryGetServiceByDiscriminatorHelper.
        /// </summary>
        void IServiceRegistry.RegisterServiceInstanceByDiscriminator<TService, TDiscriminator>(TService serviceInstance, TDiscriminator discriminatorInstance)
        {
            try
            {
                string identity = _DiscriminatorInstance2String(discriminatorInstance);
                _serviceCache.CacheService(identity, serviceInstance);
            }
            catch (Exception e)
            {
                throw new ServiceRegistryException("RegisterServiceInstanceByDiscriminator<typeName, TDiscriminator>(typeName,TDiscriminator)", typeof(TService), typeof(TDiscriminator), discriminatorInstance, e);
            }
        }

        /// <summary>
        /// Passes the given object straight to the cache's RemoveService and returns its result.
        /// </summary>
        bool IServiceRegistry.RemoveServiceInstanceByDiscriminatorInstance(object service)
        {
            return _serviceCache.RemoveService(service);
        }
        #endregion

        #region IServiceInfo members

        /// <summary>
        /// Builds a new list under the lock, with one ServiceInfo per container registration; the
        /// 64 is only the list's initial capacity. Discriminatory is the Unity registration name,
        /// which is null for unnamed registrations. IsSingleton is true only when the
        /// registration's lifetime manager type is exactly ContainerControlledLifetimeManager.
        /// </summary>
        IEnumerable<ServiceInfo> IServiceInfo.Services
        {
            get
            {
                List<ServiceInfo> services = new List<ServiceInfo>(64);

                ServiceInfo si;
                lock (_unityContainer)
                {
                    foreach (ContainerRegistration cr in _unityContainer.Registrations)
                    {
                        si = new ServiceInfo();
                        si.ServiceType = cr.RegisteredType.FullName;
                        // The implementation text joins the mapped type's full name and its
                        // assembly-qualified name with a colon.
                        si.ServiceImplType = cr.MappedToType.FullName + ":" + cr.MappedToType.AssemblyQualifiedName;
                        si.Discriminatory = cr.Name;
                        si.IsSingleton = (cr.LifetimeManagerType == typeof(ContainerControlledLifetimeManager));
                        services.Add(si);
                    }
                }
                return services;
            }
        }

        IEnumerable<ModuleInfo> IServiceInfo.Modules
        {
            get
            {
                List<ModuleInfo> modules = new List<ModuleInfo>(64);

                lock (_unityContainer)
                {
                    // The container must be able to resolve an IModuleCatalog. The catalog's
                    // modules are copied into a new list, so the caller receives a separate
                    // collection.
                    IModuleCatalog mc = _unityContainer.Resolve<IModuleCatalog>();
                    modules.AddRange(mc.Modules);
                }
                return modules;
            }
        }

        #endregion

        #region Private Data Members

        /// <summary>
        /// map from a specific discriminatory instance to its IdentityAndPredicate object.
        /// used by GetService*ByDiscriminator* methods.
        /// </summary>
        IdentityAndPredicateRegistry _iapRegistry = new IdentityAndPredicateRegistry();

        /// <summary>
        /// (singleton case only for now.)
        /// The cache for singleton services registered by discriminatory instances.
        /// </summary>
        ServiceInstancesCache _serviceCache = new ServiceInstancesCache();

        #endregion

        /// <summary>
        /// Besides holding the registrations, this container object is the lock that every
        /// container call in this class takes, which serialises registration and resolution across
        /// threads.
        /// </summary>
        private readonly IUnityContainer _unityContainer;
    }
}
