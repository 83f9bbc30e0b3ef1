using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using OpenAccess;
using OpenAccess.RT;
using OpenAccess.SPI;
using OpenAccess.SPI.dataobjects;
using OpenAccess.RT.Offline;
using OpenAccess.Util;

namespace OpenAccess.Util
{
    /// <summary>
    /// This class is used to store a FillInfo Instruction.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class FillInstruction{

        private string name;

        /// <summary>
        /// This yields the name of this fill instruction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Name
        {
            get { return name; }
        }

        private IFillerMethod method;

        private IFillerObjectCollector objectCollector;

        /// <summary>
        /// Deserialization is limited to primitives, enums, strings, types from this assembly and
        /// filler implementations. Arrays are judged by their element type, and anything else
        /// throws SerializationException.
        /// </summary>
        private sealed class FillInstructionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // throwOnError is true, so an unknown type name throws instead of binding to null.
                Type t = Assembly.Load(assemblyName).GetType(typeName, true);
                Type e = t;
                // Unwraps nested arrays. For example, int[][] is judged as int.
                while (e.IsArray)
                    e = e.GetElementType();
                if (e.IsPrimitive || e.IsEnum || e == typeof(string)
                    || e.Assembly == typeof(FillInstruction).Assembly
                    || typeof(IFillerMethod).IsAssignableFrom(e)
                    || typeof(IFillerObjectCollector).IsAssignableFrom(e))
                    return t;
                throw new SerializationException("Type not allowed in FillInstructionData: " + typeName);
            }
        }

        /// <summary>
        /// This serializes this instance.
        /// </summary>
        /// <param name="fillInst">The fill instruction instance.</param>
        /// <returns>FillInstructionData</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static FillInstructionData Serialize(FillInstruction fillInst)
        {
            // serialize the instruction
            MemoryStream stream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            // No binder is set when serializing. The whole graph, including method and collector,
            // is written.
            bf.Serialize(stream, fillInst);
            FillInstructionData fillData = new FillInstructionData();
            // 1 is the only format Deserialize accepts.
            fillData.format = 1;
            fillData.fillData = stream.ToArray();
            stream.Close();
            
            return fillData;
        }

        /// <summary>
        /// This deserializes 'data' into a 'FillInstruction'.
        /// </summary>
        /// <param name="data">The data to deserialize.</param>
        /// <returns>A 'FillInstruction' instance.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static FillInstruction Deserialize(FillInstructionData data)
        {
            // The format is checked before any bytes are read.
            if (data.format != 1)
                throw BindingSupportImpl.Instance.invalidOperation("Unknown format of "+
                    "FillInstructionData.");
            
            MemoryStream stream = new MemoryStream(data.fillData);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new FillInstructionBinder();
            // If the stream holds another allowed type, the as cast yields null instead of
            // throwing.
            FillInstruction fillInst = bf.Deserialize(stream) as FillInstruction;
            stream.Close();
            
            return fillInst;
        }

        /// <summary>
        /// This constructs a 'FillInstruction' object from a name.
        /// </summary>
        /// <param name="aName">The name of the fill instruction.</param>
        /// <param name="aMethod">The Fill method to use.</param>
        /// <param name="aCollector">The Filler object collector.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public FillInstruction(string aName, IFillerMethod aMethod, IFillerObjectCollector aCollector){
            name = aName;
            method = aMethod;
            objectCollector = aCollector;
        }

        /// <summary>
        /// Executes this FillInstruction against an object scope and copies the objects
        /// returned by the fill method into an ObjectContainer.
        /// </summary>
        /// <param name="os">The ObjectScope to execute commands against.</param>
        /// <returns>The ChangeSet of the filled container. 
        /// Is 'null' when no fill method is set.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ObjectContainer.ChangeSet Execute(IObjectScope os){
            ObjectContainer.ChangeSet cs = null; // the marked object with relationships
            System.Collections.IEnumerable elements = null;
            try{
                if(method != null){
                    ObjectContainer oc = new ObjectContainer();
                    elements = method.Execute(os);
                    // The "Deep" collector is used when this instruction has no collector of its
                    // own.
                    IObjectCollector collector = new FetchGroupCollector("Deep");
                        // just a default
            
                    if (elements != null)
                    {
                        if (objectCollector != null)
                            collector = objectCollector.GetCollector();
                        
                        // If copying with the collector throws, the copy is repeated without one
                        // and the first exception is dropped.
                        try{
                            oc.CopyFrom(os, Name, elements, collector);
                        }
                        catch (Exception){
                            oc.CopyFrom(os, Name, elements, null);
                        }
                    }
                    else
                        oc.CopyFrom(os, Name, elements, null);
                    
                    cs = oc.GetContent();
                }
            }
            finally{
                // Query results are disposed even when copying throws. cs stays null when no
                // method is set.
                if (elements != null && elements is IDisposable){
                    ((IDisposable) elements).Dispose();
                }
            }

            return cs;
        }
    }

    /// <summary>
    /// This class is a implementation of IFillerMethod, which executes an OQL Query
    /// against a database in an IObjectScope. 
    /// </summary>
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    class FillerMethodOQLQuery : IFillerMethod {

        string oqlquery; // the oql query

        /// <summary>
        /// Gets the oql query to be executed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string Oqlquery {
            get { return oqlquery; }
        }

        /// <summary>
        /// This is a simple constructor, which sets the OQL query.
        /// </summary>
        /// <param name="query">The OQL query.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public FillerMethodOQLQuery(string query){
            oqlquery = query;
        }

        /// <summary>
        /// This method executes the query against an object scope and returns the result.
        /// </summary>
        /// <param name="os">The object scope to execute the query in.</param>
        /// <returns>The object set as 'IEnumerable'.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IEnumerable Execute(IObjectScope os){
            IEnumerable retVal = null;
            // A null or empty query returns null, which the caller treats as no elements.
            if (Oqlquery != null && Oqlquery.Length > 0){
                IQuery query = os.GetOqlQuery(Oqlquery);
                // 200 is passed to Prefetch before the query executes.
                IQueryResult rs = query.Prefetch(200).Execute();
                // Reading Count below makes the query run here. Any exception from it is caught,
                // and rs is still returned.
                if (rs != null){
                    // execute
                    try{
                        // just catch exceptions...
                        int count = rs.Count;
                    }
                    catch (Exception e){
						string msg = e.Message;
                    }
                    retVal = rs;
                }
            }
            return retVal;
        }
    }

    /// <summary>
    /// This class holds serialized data for a FillInstruction.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class FillInstructionData
    {
        /// <summary>
        /// This holds the format id of the serialized data. Currently 1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public short format;

        /// <summary>
        /// This holds the serialized FillInstruction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public byte[] fillData;

        /// <summary>
        /// This is just a placeholder for further enhancements.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public XmlElement[] reserved;

        /// <summary>
        /// A simple constructor allowing XmlSerializer serialization of this class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public FillInstructionData(){
        }

        /// <summary>
        /// This constructor copies the fields of another object with the same field names
        /// into this instance.
        /// </summary>
        /// <param name="x">The FillInstrutionData object to copy the fields from.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public FillInstructionData(Object x)
        {
            if (x != null) {
                try {
                    // Fields are read by name through reflection, so any type with public fields
                    // format, fillData and reserved of matching types can be converted. A missing
                    // field or wrong type is rethrown naming the source type, and a null x leaves
                    // the defaults.
                    this.format = (short) x.GetType().GetField("format").GetValue(x);
                    this.fillData = (byte[]) x.GetType().GetField("fillData").GetValue(x);
                    this.reserved = (XmlElement[]) x.GetType().GetField("reserved").GetValue(x);
                } catch (Exception e) {
                    throw new Exception("Cannot extract values from type " + x.GetType().FullName, e);
                }
            }
        }

        /// <summary>
        /// This method copies the format and the data of this instance into another object
        /// with the same field names.
        /// </summary>
        /// <param name="x">The FillInstrutionData object to copy fields into.</param>
        /// <returns>A reference of type x with the fields filled in.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object CopyTo(Object x){
            if(x != null){
                try{
                    // Only format and fillData are copied, not reserved. A null x is returned as
                    // null.
                    x.GetType().GetField("format").SetValue(x, this.format);
                    x.GetType().GetField("fillData").SetValue(x, this.fillData);
                }
                catch(Exception e){
                    throw new Exception("Cannot copy values to type " + x.GetType().FullName, e);
                }
            }
            return x;
        }
    }
}
