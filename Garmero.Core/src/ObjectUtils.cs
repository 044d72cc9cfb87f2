/*
 * Reflection and JSON helpers. Objects are compared and copied through their TypeDescriptor
 * properties, and single properties are read or set by name. Typed objects or single fields are
 * pulled out of a list of JSON fragments. Shallow copies go property by property, while
 * CreateNewWithDeserialization copies through a JSON round trip.
 */
using Garmero.Core.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Garmero.Core
{
	public static class ObjectUtils
	{
		[Obsolete("Use ReflectionUtils.HasChanges")]
		public static bool HasChanges(this object newObject, object oldObject)
		{
			return Compare<object>(newObject, oldObject, null);
		}

		[Obsolete("Use ReflectionUtils.HasChanges")]
		public static bool Compare<T>(T newObject, T oldObject)
		{
			return Compare(newObject, oldObject, null);
		}

		[Obsolete("Use ReflectionUtils.HasChanges")]
		public static bool Compare<T>(T newObject, T oldObject, List<string> excludedProperties)
		{
			// Values are collected in descriptor order, skipping excluded names and IgnoreCompare
			// properties, and are then compared by position. If the two counts differ, no change
			// is reported.
			var newObjectProperties = new List<object>();
			var oldObjectProperties = new List<object>();

			foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(newObject))
			{
				if (excludedProperties == null || !excludedProperties.Contains(propertyDescriptor.Name))
				{
					if (!propertyDescriptor.HasAnnotation<IgnoreCompare>())
					{
						newObjectProperties.Add(propertyDescriptor.GetValue(newObject));
					}
				}
			}

			foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(oldObject))
			{
				if (excludedProperties == null || !excludedProperties.Contains(propertyDescriptor.Name))
				{
					if (!propertyDescriptor.HasAnnotation<IgnoreCompare>())
					{
						oldObjectProperties.Add(propertyDescriptor.GetValue(oldObject));
					}
				}
			}

			if (newObjectProperties.Count == oldObjectProperties.Count)
			{
				for (int i = 0; i < newObjectProperties.Count; i++)
				{
					// When both values are non-null they are compared by ToString, so an int 1 and
					// a string "1" count as equal.
					if (newObjectProperties[i] != null && oldObjectProperties[i] != null)
					{
						string newObjValue = newObjectProperties[i].ToString();
						string oldObjValue = oldObjectProperties[i].ToString();

						if (newObjValue != oldObjValue)
						{
							return true;
						}
					}
					else
					{
						object newItemObj = newObjectProperties[i];
						object oldItemObj = oldObjectProperties[i];

						// Empty strings become null, so null and "" count as unchanged. Any other
						// null/non-null pair differs by reference.
						if (newItemObj is string && string.IsNullOrEmpty(newItemObj.ToString()))
						{
							newItemObj = null;
						}

						if (oldItemObj is string && string.IsNullOrEmpty(oldItemObj.ToString()))
						{
							oldItemObj = null;
						}

						if (newItemObj != oldItemObj)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		public static object GetPropertyValue(this object obj, string attrName)
		{
			// The name must match exactly, including case. A getter that throws is skipped, and
			// null is returned when nothing matches.
			foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(obj))
			{
				try
				{
					if (propertyDescriptor.Name == attrName)
					{
						return propertyDescriptor.GetValue(obj);
					}
				}
				catch
				{
				}
			
			}

			return null;
		}

		public static PropertyInfo GetProperty(this object obj, string propertyName)
		{
			return obj.GetType().GetProperty(propertyName);
		}
		 
		public static T GetPropertyValue<T>(this object obj, string attrName)
		{
			return obj.GetProperty(attrName).GetValue<T>(obj);
		}

		public static T GetValue<T>(this PropertyInfo propertyInfo, object fromObject)
		{
			return (T)propertyInfo.GetValue(fromObject);
		}

		[Obsolete]
		public static void CloneTo(this object from, object to)
		{
			Clone(from, to);
		}

		[Obsolete]
		public static T Clone<T>(this object from)
		{
			var to = (T) Activator.CreateInstance(typeof (T));
			Clone(from, to);
			return to;
		}

		[Obsolete]
		public static void Clone(this object from, object to)
		{
			// Each value is written through the source's own descriptor, so the target's type must
			// accept it. Enum values are never copied, and a property whose get or set throws is
			// skipped.
			foreach (PropertyDescriptor fromProperty in TypeDescriptor.GetProperties(from))
			{
				try
				{
					if (fromProperty.GetValue(from) is Enum) continue;
					fromProperty.SetValue(to, fromProperty.GetValue(from));
				}
				catch
				{
				}
			}
		}

		[Obsolete]
		public static void Clone(object from, params object[] to)
		{
			foreach (object o in to)
			{
				// Here there is no try, so the first failing property stops the copy for all
				// remaining targets.
				foreach (PropertyDescriptor fromProperty in TypeDescriptor.GetProperties(from))
				{
					var obj = fromProperty.GetValue(from);
					if (!(obj is Enum)) fromProperty.SetValue(o, obj);
				}
			}
		}

		[Obsolete]
		public static void CloneWithoutNullObjects(object from, object to)
		{
			foreach (PropertyDescriptor fromProperty in TypeDescriptor.GetProperties(from))
			{
				try
				{
					var propValue = fromProperty.GetValue(from);
					// Null values are skipped, so the target keeps its own value for those
					// properties.
					if (propValue == null || propValue is Enum) continue;
					fromProperty.SetValue(to, propValue);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Parses the ToString of the input as JSON and instantiates T only to learn its property
		/// names, so T needs a parameterless constructor. It returns the JSON if any key matches
		/// one of those names, ignoring case, and returns null on no match or on any failure.
		/// </summary>
		public static JObject GetJObject<T>(object jObjectJson)
		{
			try
			{
				var jsonObject = JObject.Parse(jObjectJson.ToString());

				var baseModel = (T) Activator.CreateInstance(typeof (T));
				var objKeys = new List<string>();
				foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(baseModel))
				{
					objKeys.Add(propertyDescriptor.Name);
				}

				// A lone wrapping property is unwrapped when T has several properties. Example:
				// {"data":{"id":1}} for a T with Id and Name becomes {"id":1}, which then matches
				// Id.
				if (jsonObject.Properties().ToList().Count == 1 && objKeys.Count > 1)
				{
					var subObj = jsonObject.Properties().Select(p => p.Value).Single();

					if (subObj is JObject subObjConverted)
					{
						jsonObject = subObjConverted;
					}
				}

				foreach (var key in (jsonObject.Properties().Select(p => p.Name).ToList()))
				{
					if (objKeys.Any(k => k.ToLower() == key.ToLower()))
					{
						return jsonObject;
					}
				}
			}
			catch (Exception ex)
			{
				return null;
			}

			return null;
		}

		public static T ExtractObject<T>(this List<object> extraData)
		{
			if (extraData == null)
			{
				return default;
			}

			// The first element that matches T and converts is returned. A conversion error moves
			// on to the next element.
			foreach (var element in extraData)
			{
				var json = GetJObject<T>(element);

				if (json != null)
				{
					try
					{
						return json.ToObject<T>();
					}
					catch (Exception ex)
					{
					}
				}
			}

			return default;
		}

		public static T ExtractAttribute<T>(this List<object> extraData, string fieldName)
		{
			if (extraData == null)
			{
				return default;
			}

			foreach (var element in extraData)
			{
				JObject jobject = JObject.Parse(element.ToString());

				// Only the first property of each element is checked, so elements are expected to
				// look like {"fieldName": value}.
				var property = (JProperty) jobject.First;

				if (property.Name == fieldName)
				{
					string value = property.Value?.ToString();

					// bool, double and decimal are parsed from the value's text, and an empty
					// value gives false for bool. double.Parse and decimal.Parse use the current
					// culture.
					if (typeof (T) == typeof (bool))
					{
						if (string.IsNullOrEmpty(value))
						{
							return false.Cast<T>();
						}

						return bool.Parse(value).Cast<T>();
					}

					if (typeof (T) == typeof (double))
					{
						return double.Parse(value).Cast<T>();
					}

					if (typeof (T) == typeof (decimal))
					{
						return decimal.Parse(value).Cast<T>();
					}


					// Arrays go through ToObject so that list types can be built. Other values use
					// Value<T>.
					if (property.Value.GetType() == typeof (JArray))
					{
						return ((JArray) property.Value).ToObject<T>();
					}

					return property.Value.Value<T>();
				}
			}


			return default;
		}

		[Obsolete]
		public static T CreateNewObject<T>(T from)
		{
			var to = (T)Activator.CreateInstance(typeof(T));
			from.CloneTo(to);

			// A null source is returned as it is rather than the fresh instance.
			if(from.IsNull())
            {
				return from;
            }

			return to;
		}

		[Obsolete]
		public static T CreateNew<T>(this T from)
		{
			return CreateNewObject<T>(from);
		}

		public static T CreateNullObject<T>()
		{
			try
			{
				return default(T).Cast<T>();
			}
			catch
			{
				return default(T);
			}
		}

		public static T CreateNewWithDeserialization<T>(this T from)
		{
			// A deep copy through serialization. With Replace, collections and objects created by
			// T's constructor are swapped for the deserialized ones instead of having the items
			// appended to them.
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(from), new JsonSerializerSettings()
			{
				ObjectCreationHandling = ObjectCreationHandling.Replace
			});
		}

		public static bool HasOverridenMethod(this object mClass, string methodName)
		{
			// DeclaredOnly makes this true only when the runtime type itself declares a public
			// instance method of that name. If it declares several overloads of that name,
			// GetMethod throws.
			return mClass.GetType().GetMethod(methodName,
				BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).IsNotNull();
		}

		public static void SetPropertyValue(this object mClass, string properyName, object value, bool convertValue)
		{
			// The first letter is uppercased, so "name" finds Name. The call does nothing when the
			// property is missing or read-only.
			PropertyInfo propertyInfo = mClass.GetType().GetProperty(properyName.FirstCharToUpper(),
				BindingFlags.Public | BindingFlags.Instance);

			if (propertyInfo.IsNotNull())
			{
				if (propertyInfo.CanWrite)
				{
					if (propertyInfo.PropertyType == typeof(long))
					{
						// A failed TryParse leaves 0, so "abc" sets an int or long property to 0.
						// A failed bool parse sets false.
						long.TryParse(value.ToString(), out var valueLong);
						propertyInfo.SetValue(mClass, valueLong);
					}
					else if (propertyInfo.PropertyType == typeof(int))
					{
						int.TryParse(value.ToString(), out var valueInt);
						propertyInfo.SetValue(mClass, valueInt);
					}
					else if (propertyInfo.PropertyType == typeof(bool))
					{
						bool.TryParse(value.ToString(), out var valueBool);
						propertyInfo.SetValue(mClass, valueBool);
					}
					else
					{
						propertyInfo.SetValue(mClass, value);
					}
				}	
			}

		}

		public static bool ParseBoolean(this object obj)
		{
			if (obj.IsNull())
				return false;

			// Only "true", in any case, gives true. "1" and "yes" give false.
			return obj.ToString().ToLower() == "true" ? true : false;
		}

		public static T Cast<T>(this object obj)
		{
			return (T) obj;
		}

		public static T TryCast<T>(this object obj)
		{
			if (obj is T)
			{
				return obj.Cast<T>();
			}

			return default(T);
		}

		public static bool TryCast<T>(this object obj, out T response)
		{
			response = obj.TryCast<T>();

			return response.IsNotNull();
		}

		public static bool IsNotNull(this object obj) => obj != null;
		public static bool IsNull(this object obj) => obj == null;

		public static bool IsList<T>()
		{
			// True only for List<>, not for arrays or other IList types.
			return typeof(T).IsGenericType
						   && typeof(T).GetGenericTypeDefinition() == typeof(List<>);
		}

	}
}
