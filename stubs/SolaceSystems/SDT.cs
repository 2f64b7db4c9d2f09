// Stand-in for SolaceSystems.Solclient.Messaging.SDT (Solace structured data types): a stream of
// typed fields carried by a message, written with Add... and read back in order with Get....
using System;
using System.Collections.Generic;

namespace SolaceSystems.Solclient.Messaging.SDT
{
    public interface ISDTContainer : IDisposable
    {
        void Close();
    }

    public interface IStreamContainer : ISDTContainer
    {
        void AddString(string value);
        void AddInt16(short value);
        string GetString();
        short GetInt16();
    }

    public static class SDTUtils
    {
        /// <summary>
        /// Starts a new stream in the message's body. The size is only a hint.
        /// </summary>
        public static IStreamContainer CreateStream(IMessage message, int size)
        {
            var fields = new List<object>(size);
            ((Message)message).StreamFields = fields;
            return new StreamContainer(fields);
        }

        /// <summary>
        /// The message's stream, read from its first field, or null when it carries none.
        /// </summary>
        public static ISDTContainer GetContainer(IMessage message)
        {
            var fields = (message as Message)?.StreamFields;
            return fields == null ? null : new StreamContainer(fields);
        }
    }

    internal sealed class StreamContainer : IStreamContainer
    {
        private readonly List<object> _fields;
        private int _next;
        private bool _closed;

        public StreamContainer(List<object> fields)
        {
            _fields = fields;
        }

        public void AddString(string value) => Add(value);

        public void AddInt16(short value) => Add(value);

        public string GetString() => (string)Next(typeof(string));

        public short GetInt16() => (short)Next(typeof(short));

        private void Add(object value)
        {
            if (_closed)
                throw new InvalidOperationException("The stream is closed.");
            _fields.Add(value);
        }

        private object Next(Type type)
        {
            if (_next >= _fields.Count)
                throw new InvalidOperationException("The stream has no more fields.");
            var value = _fields[_next];
            if (value != null && value.GetType() != type)
                throw new InvalidCastException($"Field {_next} is a {value.GetType().Name}, not a {type.Name}.");
            _next++;
            return value;
        }

        public void Close()
        {
            _closed = true;
        }

        public void Dispose() => Close();
    }
}
