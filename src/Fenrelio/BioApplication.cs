/*
 * Builds and holds the single application object that owns the router, the TCP client, the event
 * manager and the network that joins them. The first call to Instance constructs it and runs Init,
 * which registers command names, creates the client and event manager, wraps client and router in
 * a Net.Network and connects it. Later calls return the same object. The getters hand these shared
 * parts to the rest of the program, such as the command classes that send requests and raise
 * events.
 */
using Fenrelio.Net.Routing;
using Fenrelio.Net.Client;
using Fenrelio.Event;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenrelio
{   
    public class BioApplication
    {
        /// <summary>
        /// Stays null until the first Instance call; IsInstantiated reports on it.
        /// </summary>
        protected static BioApplication instance = null;

        protected Router router;
        protected Net.Network network;
        protected IClient client;
        protected IEventManager eventManager;

        protected BioApplication()
        {
        }
        /// <summary>
        /// Each registered name matches a "command" value that the command classes write into
        /// outgoing requests, for example "chat.send" and "cash.list".
        /// </summary>
        protected void InitRouter()
        {
            router = new Router();
            router.Register("client.token");
            router.Register("chat.send");
            router.Register("chat.list");
            router.Register("chat.clear");
            router.Register("chat.messages");
            router.Register("user.register");
            router.Register("user.login");
            router.Register("user.logout");
            router.Register("user.exit");
            router.Register("user.transfer");
            router.Register("user.profile");
            router.Register("chess.create");
            router.Register("chess.cancel");
            router.Register("chess.orders");
            router.Register("chess.join");
            router.Register("chess.confirm");
            router.Register("chess.start");
            router.Register("chess.move");
            router.Register("chess.finish");
            router.Register("chess.listen");
            router.Register("chess.list");
            router.Register("chess.resign");
            router.Register("chess.draw");
            router.Register("chess.abort");
            router.Register("chess.getrep");
            router.Register("chess.setrep");
            router.Register("chess.community");
            router.Register("chess.rating");
            router.Register("chess.getbets");
            router.Register("chess.getgame");
            router.Register("chess.result");
            router.Register("chess.diagram");
            router.Register("chess.missions");
            router.Register("chess.watchers");
            router.Register("feedback.append");
            router.Register("option.get");
            router.Register("option.set");
            router.Register("friends.list");
            router.Register("friends.append");
            router.Register("shop.purchase");
            router.Register("shop.products");
            router.Register("cash.order");
            router.Register("cash.list");
        }
        protected void InitEventManager()
        {
            eventManager = new EventManager();
        }
        protected void InitConnection()
        {
            client = new TCP();
        }

        /// <summary>
        /// Router and client must exist before the Net.Network constructor receives them, and
        /// Connect runs last so the network is complete when it starts; the event manager is
        /// created before that connect call.
        /// </summary>
        protected void Init()
        {
            InitRouter();
            InitConnection();
            InitEventManager();

            network = new Net.Network(client, router);
            network.Connect();
        }

        public static BioApplication Instance()
        {
            // The object is stored before Init runs, so a call to Instance made from inside Init
            // gets this same, partly built object instead of creating a second one.
            if (instance == null)
            {
                instance = new BioApplication();
                instance.Init();
            }
            return instance;
        }

        public Router GetRouter()
        {
            return router;
        }
        public Net.Network GetNetwork()
        {
            return network;
        }
        public IEventManager GetEventManager()
        {
            return eventManager;
        }
        public object GetCommand(string command) {
            return router.GetCommand(command);
        }

        public static bool IsInstantiated()
        {
            return !(instance == null);
        }
    }
}
