// The example: the shortest program that starts the library.
// Given the path of a .siml file, it loads it into a SimlBot and answers each line typed on standard input.
// Given no argument, it trains an OscovaBot on ExampleDialog and answers each typed line through Evaluate and Invoke.
using System;
using System.IO;
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;

namespace Melrono.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Func<string, string> answer = args.Length > 0 ? CreateSimlBot(File.ReadAllText(args[0])) : CreateOscovaBot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine(answer(line));
            }
        }

        public static Func<string, string> CreateSimlBot(string siml)
        {
            var bot = new SimlBot();
            bot.AddSiml(siml);
            return message => bot.Chat(message).BotMessage;
        }

        public static Func<string, string> CreateOscovaBot()
        {
            var bot = new OscovaBot();
            bot.Dialogs.Add(new ExampleDialog());
            bot.Trainer.StartTraining();
            string response = null;
            bot.MainUser.ResponseReceived += (sender, e) => response = e.Response.Text;
            return message =>
            {
                response = null;
                bot.Evaluate(message).Invoke();
                return response;
            };
        }
    }
}
