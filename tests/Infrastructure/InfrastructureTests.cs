using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.TaskUtilities;
using Unity;
using Xunit;

namespace Tests.Infrastructure
{
    public class InfrastructureTests
    {
        public interface IGreeter { }
        public class Greeter : IGreeter { }

        public class GreeterModule : IModule
        {
            public void Register(IUnityContainer container)
            {
                container.RegisterType<IGreeter, Greeter>();
            }
        }

        public class Settings
        {
            public XmlSerializableDictionary<string, bool> Closed { get; set; }
        }

        [Fact]
        public void Bootstrapper_RegistersModulesIntoItsContainer()
        {
            var container = new UnityContainer();

            var bootstrapper = container.Resolve<Bootstrapper>();

            Assert.Same(bootstrapper, bootstrapper.RegisterModule(typeof(GreeterModule)));
            Assert.IsType<Greeter>(container.Resolve<IGreeter>());
        }

        [Fact]
        public void CommandModel_CanExecuteFollowsItsDelegate()
        {
            var ran = new List<object>();

            Assert.True(new CommandModel(ran.Add).CanExecute(null));
            var command = new CommandModel(ran.Add, parameter => (string)parameter == "go");
            Assert.False(command.CanExecute("stop"));
            Assert.True(command.CanExecute("go"));
            command.Execute("go");
            Assert.Equal(new object[] { "go" }, ran);
        }

        [Fact]
        public void XmlSerializableDictionary_SurvivesXmlSerializer()
        {
            var serializer = new XmlSerializer(typeof(Settings));
            var writer = new StringWriter();
            serializer.Serialize(writer, new Settings { Closed = new XmlSerializableDictionary<string, bool> { ["promo1"] = true, ["promo2"] = false } });

            var read = (Settings)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(2, read.Closed.Count);
            Assert.True(read.Closed["promo1"]);
            Assert.False(read.Closed["promo2"]);
        }

        [Fact]
        public async Task PauseToken_HoldsTheJobUntilResumed()
        {
            var source = new PauseTokenSource { IsPaused = true };

            Task wait = source.Token.WaitWhilePausedAsync();
            Assert.False(wait.IsCompleted);
            source.IsPaused = false;
            await wait;

            Assert.True(source.Token.WaitWhilePausedAsync().IsCompleted);
        }

        [Fact]
        public void LimitedSizeConcurrentStack_KeepsTheNewestWhenFull()
        {
            var stack = new LimitedSizeConcurrentStack<int>(2, 3);
            for (int i = 1; i <= 4; i++)
                stack.Push(i);

            Assert.Equal(2, stack.Count);
            Assert.Equal(4, stack.Pop());
            Assert.Equal(3, stack.Pop());
        }
    }
}
