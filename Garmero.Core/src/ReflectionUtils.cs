/*
 * Reflection helpers for copying a T into a new instance, setting a property chosen by a lambda,
 * and detecting changes between two objects of T. Properties marked IgnoreCompare are left out of
 * change detection.
 */
using System.Linq.Expressions;
using System.ComponentModel;
using Garmero.Core.Managers;
using System;
using System.Linq;

namespace Garmero.Core
{
	/// <summary>
	/// Classe criada com intuito de reduzir o uso no 'ObjectUtils'
	/// </summary>
	public static class ReflectionUtils
	{
		/// <summary>
		///Copia os valores do 'from' para o novo objeto
		/// </summary>
		/// <param name="from"></param>
		/// <typeparam name="T"></typeparam>
		/// <returns>Retorno um novo objeto do tipo do 'from', mas com os mesmos valores</returns>
		public static T Clone<T>(T from)
		{
			// T needs a parameterless constructor. A property that fails to copy is reported to
			// MobileAlertManager and keeps its default value.
			T to = (T)Activator.CreateInstance(typeof(T));
			foreach (PropertyDescriptor fromProperty in TypeDescriptor.GetProperties(from))
			{
				try
				{
					fromProperty.SetValue(to, fromProperty.GetValue(from));
				}
				catch (Exception e)
				{
					MobileAlertManager.Alert(e, $"ReflectionUtils.Clone - {fromProperty?.Name}");
				}
			}
			return to;
		}

		public static void SetValue<T>(object obj, Expression<Func<T>> property, T value)
		{
			// The body must be a member access such as () => x.Name, or the cast throws. The value
			// is set on obj, not on the lambda's own target.
			var propInfo = (((MemberExpression)property.Body).Member as System.Reflection.PropertyInfo);

			if (propInfo != null)
			{
				propInfo.SetValue(obj, value, null);
				return;
			}

			throw new ArgumentException($"Propriedade {property} não encontrada");
		}

		public static bool HasChanges<T>( T firstObj, T secondObj)
		{
			var properties = TypeDescriptor.GetProperties(typeof(T)).OfType<PropertyDescriptor>().Where(item => !item.HasAnnotation<IgnoreCompare>()).ToList();

			foreach (PropertyDescriptor propertyDescriptor in properties)
			{
				object firstObjProp = propertyDescriptor.GetValue(firstObj);
				object secondObjProp = propertyDescriptor.GetValue(secondObj);

				// A property where either value is null is skipped, so null against a value is not
				// a change.
				if(firstObjProp.IsNotNull() && secondObjProp.IsNotNull())
                {
					// Decimals are compared by value, so 1.0m equals 1.00m even though their
					// ToString differs.
					if(propertyDescriptor.PropertyType == typeof(decimal))
                    {
						decimal firstObjDecimal = firstObjProp.Cast<decimal>();
						decimal secondObjDecimal = secondObjProp.Cast<decimal>();

						if(firstObjDecimal.Equals(secondObjDecimal))
                        {
							continue;
                        }

						return true;
                    }
					else
                    {
						var firstObjStr = firstObjProp.ToString();
						var secondObjStr = secondObjProp.ToString();

						if (string.IsNullOrEmpty(firstObjStr)) firstObjStr = null;
						if (string.IsNullOrEmpty(secondObjStr)) secondObjStr = null;

						if (firstObjStr != secondObjStr) return true;
					}					                    
                }
			}

			return false;
		}

		public static bool HasAnnotation<T>(this PropertyDescriptor property) where T : Attribute
		{
			try
			{
				// An exception while reading attributes counts as not annotated.
				return property.Attributes.OfType<T>().Any();
			}
			catch
			{
			}

			return false;
		}
	}
}
