/*
 * Keeps an ordered list of IdentityAndPredicate entries for each pair of service type and
 * discriminator type. A lookup picks the first entry whose predicate accepts a given discriminator
 * value. Lists are stored as object in nested dictionaries keyed by typeof(TService), then
 * typeof(TDiscriminator), and _GetIAPs casts them back. Both type arguments must therefore match
 * between Add and Get.
 */
using System;
using System.Collections.Generic;
using Intel.Composite.Interface;

namespace Intel.Composite.ServiceRegistry
{
	public class IdentityAndPredicateRegistry
	{
		Dictionary<Type, Dictionary<Type, object>> _dictionary = new Dictionary<Type, Dictionary<Type, object>>();

		public IdentityAndPredicate<TDiscriminator> GetIdentityAndPredicate<TService, TDiscriminator>(TDiscriminator obj)
		{
			IdentityAndPredicate<TDiscriminator> result = null;

			bool predResult = false;
			// The first match in registration order wins, and null is returned if none matches.
			// For example, with entries [x > 5, always true] and obj 3, the second entry is
			// returned.
			foreach (var iap in _GetIAPs<TService, TDiscriminator>())
			{
				predResult = iap.Pred(obj);
				if (predResult)
				{
					result = iap;
					break;
				}
			}

			return result;
		}

		public void AddIdentityAndPredicate<TService, TDiscriminator>(IdentityAndPredicate<TDiscriminator> newIap)
		{
			_GetIAPs<TService, TDiscriminator>().Add(newIap);
		}

		/// <summary>
		/// Missing dictionaries and lists are created on demand, so even a lookup leaves empty
		/// entries behind.
		/// </summary>
		private List<IdentityAndPredicate<TDiscriminator>> _GetIAPs<TService, TDiscriminator>()
		{
			Dictionary<Type, object> dictTDToIAPList;
			if (!_dictionary.TryGetValue(typeof(TService), out dictTDToIAPList))
			{
				dictTDToIAPList = new Dictionary<Type, object>();
				this._dictionary[typeof(TService)] = dictTDToIAPList;
			}

			List<IdentityAndPredicate<TDiscriminator>> result;
			object value;
			if (!dictTDToIAPList.TryGetValue(typeof(TDiscriminator), out value))
			{
				result = new List<IdentityAndPredicate<TDiscriminator>>();
				dictTDToIAPList[typeof(TDiscriminator)] = result;
			}
			else
			{
				result = value as List<IdentityAndPredicate<TDiscriminator>>;
			}

			return result;
		}
	}

	public class IdentityAndPredicate<TDiscriminator>
	{
		public IdentityAndPredicate(bool isSingleton)
			:
			this(null, (TDiscriminator x) => true, isSingleton)
		{
		}

		public IdentityAndPredicate(Identifier<TDiscriminator> idFunc, bool isSingleton)
			:
			this(idFunc, (TDiscriminator x) => true, isSingleton)
		{
		}

		public IdentityAndPredicate(Predicate<TDiscriminator> pred, bool isSingleton)
			:
			this(null, pred, isSingleton)
		{
		}

		public IdentityAndPredicate(Identifier<TDiscriminator> idFunc, Predicate<TDiscriminator> pred, bool isSingleton)
		{
			// A null idFunc falls back to the value's hash code as a string, and a null predicate
			// accepts every value.
			if (null == idFunc)
				IdFunc = (x => x.GetHashCode().ToString());
			else
				IdFunc = idFunc;

			if (pred == null)
				Pred = (x => true);
			else
				Pred = pred;

			IsSingleton = isSingleton;

			// A new GUID is made for each instance, so two registrations get different strings
			// even when all other arguments are equal.
			RegistrationString = Guid.NewGuid().ToString();
		}

		public Identifier<TDiscriminator> IdFunc { get; protected set; }
		public Predicate<TDiscriminator> Pred { get; protected set; }
		public bool IsSingleton { get; protected set; }
		public string RegistrationString { get; protected set; }
	}
}
