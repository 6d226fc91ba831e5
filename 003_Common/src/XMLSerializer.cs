/*
 * Reads XML into a new instance of a given type by matching element names to that type's public
 * properties. Deserialize builds a name-to-property map once per serializer, creates the object,
 * and feeds each node from the reader to ProcessNode. ProcessNode tracks the open element in a
 * DeserializationState. A plain property gets the element's accumulated text, converted to the
 * property's type. A property marked with XmlArrayAttribute gets a collection built through a
 * child state: each inner element's text is passed to the collection's Add method, and the
 * collection is assigned when its wrapper element closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Common
{
   public class CleanMyPCXmlSerializer
   {
      private Type objectType;
      /// <summary>
      /// Filled on the first Deserialize call and reused afterwards. Keys are property names, or
      /// the XmlArray ElementName when one is given.
      /// </summary>
      private Dictionary<string, CleanMyPCPropertyInfo> propInfos;

      public CleanMyPCXmlSerializer(Type type)
      {
         this.objectType = type;
      }

      public object Deserialize(Stream stream)
      {
         XmlTextReader reader = new XmlTextReader(stream);
         // Whitespace text nodes are kept only when significant, and external resources and DTDs
         // are not resolved or processed.
         reader.WhitespaceHandling = WhitespaceHandling.Significant;
         reader.XmlResolver = null;
         reader.DtdProcessing = DtdProcessing.Prohibit;
         return this.Deserialize(reader);
      }

      public object Deserialize(XmlTextReader xmlReader)
      {
         if (xmlReader == null)
         {
            return null;
         }

         if (this.propInfos == null)
         {
            // If two properties end up with the same key, the later one replaces the earlier one
            // in the map.
            PropertyInfo[] props = this.objectType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            this.propInfos = new Dictionary<string, CleanMyPCPropertyInfo>();
            foreach (PropertyInfo p in props)
            {
               bool isArray = false;
               string propName = p.Name;

               object[] attrs = p.GetCustomAttributes(false);
               foreach (object attr in attrs)
               {
                  XmlArrayAttribute xmlArrayAttr = attr as XmlArrayAttribute;
                  if (xmlArrayAttr != null)
                  {
                     if (!String.IsNullOrEmpty(xmlArrayAttr.ElementName))
                     {
                        propName = xmlArrayAttr.ElementName;
                     }

                     isArray = true;
                     break;
                  }
               }

               this.propInfos[propName] = new CleanMyPCPropertyInfo
               {
                  PropertyInfo = p,
                  IsArrayProperty = isArray
               };
            }
         }

         // The type needs a public parameterless constructor. Properties with no matching element
         // keep the values the constructor leaves.
         object deserializedObj = Activator.CreateInstance(this.objectType);
         DeserializationState state = new DeserializationState
         {
            ElementValue = ""
         };

         DeserializationState currentState = state;
         while (xmlReader.Read())
         {
            this.ProcessNode(xmlReader, ref deserializedObj, ref currentState);
         }

         return deserializedObj;
      }

      /// <summary>
      /// For example, with &lt;Items&gt;&lt;Item&gt;x&lt;/Item&gt;&lt;/Items&gt;, Items opens a
      /// child state and a new collection. Item's text "x" collects in the child and is added when
      /// &lt;/Item&gt; closes. &lt;/Items&gt; then assigns the collection to the property.
      /// </summary>
      private void ProcessNode(XmlTextReader xmlReader, ref object deserializedObj, ref DeserializationState state)
      {
         // The root state tracks top-level elements. While a collection is open, nested elements
         // are tracked in its ChildState instead.
         bool isChildState = state.ChildState != null;
         DeserializationState currentState = isChildState ? state.ChildState : state;

         if (xmlReader.NodeType == XmlNodeType.Element)
         {
            currentState.StartElementFound = true;
            // Every element, matched or not, becomes the tracked name, so an unmatched nested
            // element replaces its parent's name here.
            currentState.StartElement = xmlReader.Name;
            CleanMyPCPropertyInfo cmpPropInfo;
            if (this.propInfos.TryGetValue(currentState.StartElement, out cmpPropInfo))
            {
               currentState.CmpPropInfo = cmpPropInfo;
               if (cmpPropInfo.IsArrayProperty)
               {
                  // A self-closing wrapper such as <Items/> has no EndElement, so the empty
                  // collection is assigned and the state is reset at once.
                  if (xmlReader.IsEmptyElement)
                  {
                     cmpPropInfo.SetValue(deserializedObj, cmpPropInfo.ConstructArrayObject());
                     currentState.StartElement = null;
                     currentState.StartElementFound = false;
                     currentState.CmpPropInfo = null;
                     return;
                  }

                  // The collection is created now and filled as child elements close. It is
                  // assigned to the property only when the wrapper's end tag reaches the branch
                  // below.
                  currentState.ArrayStartElementFound = true;

                  DeserializationState childState = currentState;
                  DeserializationState tmpState = new DeserializationState
                  {
                     ElementValue = ""
                  };
                  childState.ChildState = tmpState;
                  currentState.ArrayElementValue = cmpPropInfo.ConstructArrayObject();
                  return;
               }
            }
         }
         else if (xmlReader.NodeType == XmlNodeType.EndElement)
         {
            // end previous element, set field value to that element value
            if (currentState.StartElementFound)
            {
               if (xmlReader.Name == currentState.StartElement)
               {
                  if (currentState.CmpPropInfo != null)
                  {
                     // The value passed is state.ElementValue, the root's accumulated text, even
                     // when currentState is the child, converted to the property's type.
                     currentState.CmpPropInfo.SetValue(deserializedObj, Convert.ChangeType(state.ElementValue, currentState.CmpPropInfo.PropertyInfo.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                  }

                  if (isChildState)
                  {
                     if (state.ArrayStartElementFound)
                     {
                        // Each item's text is passed as a string without conversion, so the
                        // collection's Add must accept a string.
                        state.CmpPropInfo.AddValueToArray(state.ArrayElementValue, currentState.ElementValue);
                     }
                  }

                  currentState.StartElement = null;
                  currentState.StartElementFound = false;
                  currentState.ArrayStartElementFound = false;
                  currentState.ElementValue = "";
                  currentState.ArrayElementValue = null;
                  currentState.CmpPropInfo = null;
                  return;
               }
            }

            // Reached when the wrapper's own end tag arrives while the child has no open element.
            // The finished collection is assigned and the child state is dropped.
            if (isChildState)
            {
               if (state.StartElementFound)
               {
                  if (xmlReader.Name == state.StartElement)
                  {
                     if (state.ArrayStartElementFound)
                     {
                        state.CmpPropInfo.SetValue(deserializedObj, state.ArrayElementValue);
                        state.StartElement = null;
                        state.StartElementFound = false;
                        state.ArrayStartElementFound = false;
                        state.ChildState = null;
                        state.ElementValue = "";
                        state.ArrayElementValue = null;
                        state.CmpPropInfo = null;
                        return;
                     }
                  }
               }
            }

            // Any other end tag is recorded as "/name" in the text of the tracked element.
            currentState.ElementValue = currentState.ElementValue + ("/" + xmlReader.Name);
         }
         else
         {
            if (currentState.StartElementFound)
            {
               // Text, CDATA and significant whitespace are appended only while an element is
               // open, so text outside one is ignored.
               currentState.ElementValue = currentState.ElementValue + xmlReader.Value;
            }
         }
      }

      /// <summary>
      /// One level of parse state: the open element, its text, its matched property and, for a
      /// collection, the collection under construction.
      /// </summary>
      private sealed class DeserializationState
      {
         public bool StartElementFound { get; set; }

         public bool ArrayStartElementFound { get; set; }

         public string StartElement { get; set; }

         public string ElementValue { get; set; }

         public object ArrayElementValue { get; set; }

         public CleanMyPCPropertyInfo CmpPropInfo { get; set; }

         public DeserializationState ChildState { get; set; }
      }
   }

   /// <summary>
   /// Wraps a PropertyInfo with the reflection calls the serializer needs to set values and to fill
   /// collection properties.
   /// </summary>
   public class CleanMyPCPropertyInfo
   {
      private MethodInfo arrayAddMethod;

      public PropertyInfo PropertyInfo { get; set; }

      public bool IsArrayProperty { get; set; }

      public MethodInfo ArrayAddMethod
      {
         get
         {
            if (!this.IsArrayProperty)
            {
               return null;
            }

            if (this.arrayAddMethod != null)
            {
               return this.arrayAddMethod;
            }

            // Searches instance members, public and non-public, for a method named Add on the
            // property type, and caches the result after the first lookup.
            this.arrayAddMethod = this.PropertyInfo.PropertyType.GetMethod("Add", ~(BindingFlags.Static | BindingFlags.DeclaredOnly));

            return this.arrayAddMethod;
         }
      }

      public void SetValue(object obj, object value)
      {
         this.PropertyInfo.SetValue(obj, value, null);
      }

      public object ConstructArrayObject()
      {
         if (!this.IsArrayProperty)
         {
            return null;
         }

         // The property type needs a parameterless constructor. Each call returns a new, empty
         // collection.
         object ret = Activator.CreateInstance(this.PropertyInfo.PropertyType);
         return ret;
      }

      public void AddValueToArray(object arrObj, object value)
      {
         if (!this.IsArrayProperty)
         {
            return;
         }

         // Returns without effect for non-collection properties. Whatever Add returns is
         // discarded.
         object retValue = this.ArrayAddMethod.Invoke(arrObj, new object[] { value });
      }
   }
}
