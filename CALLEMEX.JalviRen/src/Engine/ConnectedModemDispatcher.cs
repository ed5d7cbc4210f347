/*
 * Dispatch contract and typed handler signature, both receiving the stream adapter and a message.
 */
using CALLEMEX.IO;

namespace CALLEMEX.JalviRen.Engine
{
    interface IDispatcher
    {
        void Invoke(CALLEMEX.IO.CallemexIOStreamAdapter adapter, object msg);
    }

    delegate void MessageHandler<T>(CALLEMEX.IO.CallemexIOStreamAdapter adapter, T msg);
}
