/*
 * Converts objects to and from byte arrays with BinaryFormatter, and turns null input into null
 * output. Serialization errors propagate, but any failure during deserialization yields null, as
 * does a type mismatch in the generic form.
 */
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

namespace WelbeVel.Serialize 
{
	public static class SerializeHelper
	{
		public static byte[] ObjectToByteArray(object obj)
		{
			if (obj == null)
				return null;

			BinaryFormatter bf = new BinaryFormatter();

			using (var ms = new MemoryStream())
			{
				bf.Serialize(ms, obj);
				return ms.ToArray();
			}
		}
		
		
		public static T ByteArrayToObject<T>(byte[] arrBytes) where T : class
		{
			try
			{
				// The as cast turns a result of another type into null rather than throwing.
				return ByteArrayToObject(arrBytes) as T;
			}
			catch
			{
				return null;
			}
		}
		
		public static object ByteArrayToObject(byte[] arrBytes)
		{
			if (arrBytes == null)
				return null;
			
			MemoryStream memStream = null;
			try
			{
				memStream = new MemoryStream(arrBytes);
				IFormatter formatter = new BinaryFormatter();

				return formatter.Deserialize(memStream);
			}
			catch
			{
				return null;
			}
			finally
			{
				if(memStream != null)
					memStream.Close();
			}
		}
	}
}
