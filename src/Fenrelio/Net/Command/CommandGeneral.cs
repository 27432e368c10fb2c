using Fenrelio;

namespace Fenrelio.Net.Command
{
    /// <summary>
    /// Базовый класс для отправки команд и действий.
    /// </summary>
    public class CommandGeneral
    {

        protected BioApplication app;

        public CommandGeneral()
        {
            // Every command object takes the application singleton when it is built, so the
            // Instance must exist before the Router creates its handlers.
            app = BioApplication.Instance();
        }
    }
}
