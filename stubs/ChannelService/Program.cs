// Small working replacement for the booking channels' web services: the program that runs ChannelServer.
using System;
using System.Threading;

namespace ChannelService
{
    public static class Program
    {
        /// <summary>Handlers of the channels served; a channel's handler is added here.</summary>
        public static IChannelHandler[] AllHandlers()
        {
            return new IChannelHandler[] { new AgroBookingHandler(), new NovaresaHandler(), new WuBookHandler(), new RaltaRelXmlHandler(), new CyveNiaHandler(), new RaltaRelHandler(), new ValsaNoHandler() };
        }

        /// <summary>ChannelService.exe [port] (default 8089): serves until killed.</summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            ChannelServer server = new ChannelServer(port, AllHandlers()) { Log = Console.Out };
            server.Start();
            Console.WriteLine("Channel service on http://127.0.0.1:{0}/ : {1}", port, string.Join(", ", server.Handlers.Keys));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
