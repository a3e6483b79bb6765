/*
 * Adds TryResolve helpers to IServiceLocator that return null instead of throwing when the locator
 * reports an ActivationException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.ServiceLocation;

namespace Intel.Composite
{
	/// <summary>
	/// Miscilanous Extension methods for the <see cref="IServiceLocator" /> interface.
	/// </summary>
	public static class ServiceLocatorExtensions
	{
		/// <summary>
		/// Only ActivationException is caught; any other exception propagates.
		/// </summary>
		public static object TryResolve(this IServiceLocator locator, Type type)
		{
			try
			{
				return locator.GetInstance(type);
			}
			catch (ActivationException)
			{
				return null;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public static T TryResolve<T>(this IServiceLocator locator)
			where T : class
		{
			// Also returns null when the instance is not a T.
			return locator.TryResolve(typeof(T)) as T;
		}
	}
}
