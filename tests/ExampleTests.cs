/*
 * Runs both example bots end to end. Each factory returns a function from message text to reply
 * text, which the tests call directly.
 */
using System.IO;
using Melrono.Example;
using Xunit;

namespace Melrono.Tests
{
    public class ExampleTests
    {
        [Fact]
        public void SimlPathAnswersWithThePatternsTemplate()
        {
            // The relative path is resolved against the current directory, so the example file
            // must sit four directories above the test output folder.
            var answer = Program.CreateSimlBot(File.ReadAllText("../../../../example/example.siml"));
            Assert.Equal("Hello! What is your name?", answer("hello"));
            Assert.Equal("Nice to meet you, Ada.", answer("my name is Ada"));
        }

        [Fact]
        public void OscovaPathAnswersWithTheIntentsResponse()
        {
            var answer = Program.CreateOscovaBot();
            Assert.Equal("Hello! Ask me for the date in a number of days.", answer("hi there"));
            Assert.StartsWith("In 5 days it will be ", answer("what is the date in 5 days"));
        }
    }
}
