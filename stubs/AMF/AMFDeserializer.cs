// Stand-in for the AMF library's AMFDeserializer: reads one AMF3 value (as Flash's ByteArray.writeObject writes it) from a stream.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AMF
{
    public class AMFDeserializer
    {
        private class Traits
        {
            public bool Dynamic;
            public string[] Members;
        }

        private readonly Stream stream;
        private readonly List<string> strings = new List<string>();
        private readonly List<object> objects = new List<object>();
        private readonly List<Traits> traits = new List<Traits>();

        public AMFDeserializer(Stream stream)
        {
            this.stream = stream;
        }

        // The root value must be an object; another type fails the cast.
        public AMFObject ReadAMFObjectFromByteArray()
        {
            return (AMFObject)ReadValue();
        }

        private object ReadValue()
        {
            int marker = ReadByte();
            switch (marker)
            {
                case 0x00: // undefined
                case 0x01: // null
                    return null;
                case 0x02:
                    return false;
                case 0x03:
                    return true;
                case 0x04:
                    return ReadInteger();
                case 0x05:
                    return ReadDouble();
                case 0x06:
                    return ReadString();
                case 0x09:
                    return ReadArray();
                case 0x0A:
                    return ReadObject();
                case 0x0D:
                    return ReadIntVector();
                case 0x0F:
                    return ReadDoubleVector();
                case 0x11:
                    return ReadDictionary();
                // AMF3 also defines markers for XML, dates, byte arrays, uint vectors and object
                // vectors; this reader throws on each of them.
                default:
                    throw new NotSupportedException("AMF3 marker 0x" + marker.ToString("X2") + " is not supported");
            }
        }

        private int ReadByte()
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException("AMF3 data ends early");
            return b;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException("AMF3 data ends early");
                read += n;
            }
            return bytes;
        }

        // U29: 1 to 4 bytes, 7 bits each in the first three, all 8 bits in the fourth.
        private int ReadU29()
        {
            int value = 0;
            for (int i = 0; i < 3; i++)
            {
                int b = ReadByte();
                value = (value << 7) | (b & 0x7F);
                if ((b & 0x80) == 0)
                    return value;
            }
            return (value << 8) | ReadByte();
        }

        private int ReadInteger()
        {
            int value = ReadU29();
            // 29-bit two's complement
            return (value & 0x10000000) != 0 ? value - 0x20000000 : value;
        }

        private double ReadDouble()
        {
            byte[] bytes = ReadBytes(8);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToDouble(bytes, 0);
        }

        private string ReadString()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return strings[header >> 1];
            int length = header >> 1;
            if (length == 0)
                return string.Empty;
            string s = Encoding.UTF8.GetString(ReadBytes(length));
            strings.Add(s);
            return s;
        }

        private object ReadArray()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];
            int denseCount = header >> 1;

            Hashtable assoc = null;
            int index = objects.Count;
            objects.Add(null);
            for (string key = ReadString(); key.Length > 0; key = ReadString())
            {
                if (assoc == null)
                {
                    assoc = new Hashtable();
                    objects[index] = assoc;
                }
                assoc[key] = ReadValue();
            }

            if (assoc != null)
            {
                for (int i = 0; i < denseCount; i++)
                    assoc[i] = ReadValue();
                return assoc;
            }

            object[] dense = new object[denseCount];
            objects[index] = dense;
            for (int i = 0; i < denseCount; i++)
                dense[i] = ReadValue();
            return dense;
        }

        private object ReadObject()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];

            Traits t;
            if ((header & 2) == 0)
            {
                t = traits[header >> 2];
            }
            else
            {
                if ((header & 4) != 0)
                    throw new NotSupportedException("AMF3 externalizable objects are not supported");
                t = new Traits();
                t.Dynamic = (header & 8) != 0;
                t.Members = new string[header >> 4];
                ReadString(); // class name
                for (int i = 0; i < t.Members.Length; i++)
                    t.Members[i] = ReadString();
                traits.Add(t);
            }

            AMFObject obj = new AMFObject();
            objects.Add(obj);
            foreach (string member in t.Members)
                obj[member] = ReadValue();
            if (t.Dynamic)
            {
                for (string key = ReadString(); key.Length > 0; key = ReadString())
                    obj[key] = ReadValue();
            }
            return obj;
        }

        private object ReadIntVector()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];
            int[] vector = new int[header >> 1];
            objects.Add(vector);
            ReadByte(); // fixed-length flag
            for (int i = 0; i < vector.Length; i++)
            {
                byte[] bytes = ReadBytes(4);
                vector[i] = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            }
            return vector;
        }

        private object ReadDoubleVector()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];
            double[] vector = new double[header >> 1];
            objects.Add(vector);
            ReadByte(); // fixed-length flag
            for (int i = 0; i < vector.Length; i++)
                vector[i] = ReadDouble();
            return vector;
        }

        private object ReadDictionary()
        {
            int header = ReadU29();
            if ((header & 1) == 0)
                return objects[header >> 1];
            int count = header >> 1;
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            objects.Add(dictionary);
            ReadByte(); // weak-keys flag
            for (int i = 0; i < count; i++)
            {
                object key = ReadValue();
                dictionary[key] = ReadValue();
            }
            return dictionary;
        }
    }
}
