/*
 * Pins the trial licence of both bot kinds. Activation is refused and leaves the licence type at
 * Trial. A trial intent bot stops creating users, stops accepting another bot's user and stops
 * evaluating once it reaches 250 of each. It also refuses the Deep processing mode and keeps
 * Standard.
 */
using System;
using Melrono.Bot.Oscova;
using Melrono.Bot.Siml;
using Melrono.Bot.Utilities;
using Xunit;

namespace Melrono.Tests.Licence
{
    public class LicenceTests
    {
        [Fact]
        public void ActivationIsRefusedAndBothBotsStayTrial()
        {
            Assert.Throws<LicenseActivationException>(() => OscovaBot.Activate("Enterprise", "Someone", "ABCD-1234-EFGH-5678"));
            Assert.Throws<LicenseActivationException>(() => SimlBot.Activate("indie", "Someone", "ABCD-1234-EFGH-5678"));
            Assert.Equal("Trial", OscovaBot.LicenseType);
            Assert.Equal("Trial", SimlBot.LicenseType);
        }

        [Fact]
        public void TrialCreatesUsersUpToItsLimitThenRefuses()
        {
            var bot = new OscovaBot();
            // Looping on the count, rather than making a fixed number of calls, keeps the test
            // right however many users a new bot starts with.
            while (bot.Users.Count < 250)
            {
                bot.CreateUser();
            }
            Assert.Throws<LicenseTypeException>(() => bot.CreateUser());
        }

        [Fact]
        public void TrialCannotAddAnotherBotsUserPastItsLimit()
        {
            var bot = new OscovaBot();
            while (bot.Users.Count < 250)
            {
                bot.CreateUser();
            }
            // The refused add must leave the collection untouched, so the count is checked again
            // afterwards.
            Assert.Throws<LicenseTypeException>(() => bot.Users.Add(new OscovaBot().MainUser));
            Assert.Equal(250, bot.Users.Count);
        }

        [Fact]
        public void TrialEvaluatesUpToItsLimitThenRefuses()
        {
            var bot = new OscovaBot();
            // Training comes first because evaluating an untrained bot throws
            // InvalidOperationException, as TrainingGuardsItsOrder shows. That exception would
            // otherwise hide the licence one.
            bot.Trainer.StartTraining();
            for (int i = 0; i < 250; i++)
            {
                bot.Evaluate("hello");
            }
            Assert.Throws<LicenseTypeException>(() => bot.Evaluate("hello"));
        }

        [Fact]
        public void TrialCannotUseTheMachineLearningMode()
        {
            var bot = new OscovaBot();
            Assert.Throws<LicenseTypeException>(() => bot.Configuration.ProcessingMode = ProcessingMode.Deep);
            Assert.Equal(ProcessingMode.Standard, bot.Configuration.ProcessingMode);
        }
    }
}
