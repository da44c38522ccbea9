using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Utility class that create clone objects.
/// </summary>
public class Cloner
{
	private Cloner(){
	}

	/// <summary>
	/// Inicia o estado do binario serializador.
	/// </summary>
	static Cloner(){
		#if !UNITY_EDITOR && UNITY_IPHONE
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		#endif
	}

	public static T cloneObject<T>(T objectToClone) {
		MemoryStream memStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(memStream, objectToClone);
		
		memStream.Seek(0, SeekOrigin.Begin);
		
		T obj = (T) binaryFormatter.Deserialize(memStream);
		
		memStream.Close();
		memStream.Dispose();
		
		return obj;
	}

	public static T[][][] cloneArray<T>(T[][][] arrayToClone) {

		IList objectsMap = Array.CreateInstance(arrayToClone.GetType().GetElementType(), arrayToClone.Length);
		for (int i = 0; i < arrayToClone.Length; i ++) {
			objectsMap[i] = cloneArray<T>(arrayToClone[i]);
		}
		return (T[][][]) objectsMap;
	}

	public static T[][] cloneArray<T>(T[][] arrayToClone) {

		IList objectsMap = Array.CreateInstance(arrayToClone.GetType().GetElementType(), arrayToClone.Length);
		for (int i = 0; i < arrayToClone.Length; i ++) {
			objectsMap[i] = cloneArray<T>(arrayToClone[i]);
		}
		return (T[][]) objectsMap;
	}

	public static T[] cloneArray<T>(T[] arrayToClone) {
		
		IList objectsMap = Array.CreateInstance(arrayToClone.GetType().GetElementType(), arrayToClone.Length);
		for (int i = 0; i < arrayToClone.Length; i ++) {
			if(arrayToClone[i] != null){
				objectsMap[i] = cloneObject<T>(arrayToClone[i]);
			}else {
				objectsMap[i] = null;
			}
		}
		return (T[]) objectsMap;
	}
	
}
