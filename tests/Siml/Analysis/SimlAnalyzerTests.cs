/*
 * Tests the SIML analyzer, which is a collection of individual analyzers that each look for one
 * kind of fault and can apply a fix. One test runs every analyzer on a faulty file, expecting one
 * finding each. It then runs the full analyzer on a faulty and a clean file, applies the fixes and
 * checks that a bot loaded with the fixed document answers a list of messages. A theory runs one
 * analyzer alone on an XML fragment wrapped in a Siml root. It counts the findings, applies them
 * and compares the document with the corrected fragment. A second pass must leave nothing to fix.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Melrono.Bot.Common;
using Melrono.Bot.Common.Analyzation;
using Melrono.Bot.Siml;
using Xunit;

namespace Melrono.Tests.Siml.Analysis
{
    public class SimlAnalyzerTests
    {
        private const string Faults = "Data/Analysis/faults.siml";
        private const string Clean = "Data/Analysis/clean.siml";

        [Fact]
        public void FaultsGiveOneFindingPerAnalyzerCleanNoneAndTheFixedDocumentAnswers()
        {
            var simlAnalyzer = new SimlAnalyzer();
            // Line info is kept so that findings carry line numbers, which the assertion below
            // relies on.
            var faults = new AnalysisFile(simlAnalyzer, Faults, XDocument.Load(Faults, LoadOptions.SetLineInfo));
            // Each analyzer is run directly on the faulty file and must report exactly one
            // finding.
            Assert.All(simlAnalyzer, analyzer => Assert.Single(analyzer.Analyze(faults)));

            simlAnalyzer.AddFile(Faults);
            simlAnalyzer.AddFile(Clean);
            simlAnalyzer.StartAnalysis();
            // Only the faulty file yields a result; the clean file contributes none.
            var result = Assert.Single(simlAnalyzer.AnalysisResults);
            Assert.Equal(Faults, result.FilePath);
            // One finding per analyzer, matching the direct runs above.
            Assert.Equal(simlAnalyzer.Count, result.AnalysisList.Count);
            // Every finding sits below the first line.
            Assert.All(result.AnalysisList, analysis => Assert.True(analysis.Line > 1));

            // Applies every finding's fix to result.Document, which the bot then loads.
            result.Optimize();
            var bot = new SimlBot();
            bot.AddSiml(result.Document);
            var answers = new[]
            {
                ("hello", "Do you like tea"), ("yes", "Good"), ("good night", "Sleep well"), ("echo abc", "abc"),
                ("pick one", "Green"), ("say cheese", "Cheese"), ("call me Ada", "Ada"), ("i like green tea", "You like green tea"),
                ("how are you", "Fine"), ("greet me", "Do you like tea"), ("flip", "Heads"), ("note", "Noted"),
                ("i am happy", "Glad"), ("stray", "Found"), ("anything else", "Tell me more")
            };
            // Each message must get exactly the paired answer from the fixed document.
            Assert.All(answers, answer => Assert.Equal(answer.Item2, bot.Chat(answer.Item1).BotMessage));
        }

        /// <summary>
        /// Each row gives an analyzer's type name, the expected number of findings, a faulty
        /// fragment and its corrected form, where null means the document must stay unchanged. For
        /// example, the first GotoAnalyzer row finds two goto elements and turns both into
        /// respond-oob. The DoubleSpaceAnalyzer row collapses spaces only inside the pattern and
        /// leaves the response and filter text alone.
        /// </summary>
        [Theory]
        [InlineData("DotTagAnalyzer", 1, "<pattern>good night. bye.</pattern><pattern>in 2.0</pattern>", "<pattern>good night bye</pattern><pattern>in 2.0</pattern>")]
        [InlineData("ColonTagAnalyzer", 1, "<x:match index='2' />", "<match index='2' />")]
        [InlineData("UnreachableTemplateAnalyzer", 2,
            "<model><pattern>hi</pattern><response>a</response></model><model><pattern>HI</pattern><pattern>yo</pattern><response>b</response></model><model><pattern>hi</pattern><response>c</response></model>",
            "<model><pattern>hi</pattern><response>a</response></model><model><pattern>yo</pattern><response>b</response></model>")]
        [InlineData("UnreachableTemplateAnalyzer", 0,
            "<model><pattern>hi</pattern><response /></model><model><pattern>hi</pattern><previous>a</previous><response /></model><concept type='private'><model><pattern>hi</pattern><response /></model></concept>", null)]
        [InlineData("DuplicateThatTagAnalyzer", 1, "<model><previous>a</previous><previous>b</previous></model>", "<model><previous>a</previous></model>")]
        [InlineData("ListTagAnalyzer", 1, "<random><li>a</li><item>b</item></random><ul><li>c</li></ul>", "<random><item>a</item><item>b</item></random><ul><li>c</li></ul>")]
        [InlineData("WordTagAnalyzer", 1, "<pattern>say <word>cheese</word></pattern><splitter><word>and</word></splitter>", "<pattern>say cheese</pattern><splitter><word>and</word></splitter>")]
        [InlineData("IrregularStarAnalyzer", 1, @"<pattern>call me* *1 *~2 @\d* *x 5*3</pattern>", @"<pattern>call me * *1 *~2 @\d* * x 5 * 3</pattern>")]
        [InlineData("PatternWildCardRepetitionAnalyzer", 1, "<pattern>i like * _ and # $ *</pattern>", "<pattern>i like * and _</pattern>")]
        [InlineData("PriorityWildCardAnalyzer", 2, "<pattern>_ #</pattern><pattern>^* ^ ^hi _</pattern><pattern>_ hi</pattern>", "<pattern>* $</pattern><pattern>* ^hi _</pattern><pattern>_ hi</pattern>")]
        [InlineData("MissingContextAnalyzer", 1, "<model><pattern>a</pattern></model><concept><model /></concept>", "<concept><model><pattern>a</pattern></model></concept><concept><model /></concept>")]
        [InlineData("DoubleSpaceAnalyzer", 1, "<pattern>how  are   you</pattern><response>\n   fine</response><filter>a  b</filter>", "<pattern>how are you</pattern><response>\n   fine</response><filter>a  b</filter>")]
        [InlineData("GotoAnalyzer", 2, "<goto>hi</goto><goto topic='t' />", "<respond-oob>hi</respond-oob><respond-oob topic='t' />")]
        [InlineData("GotoAnalyzer", 1, "<respond-oob topic='onInput_YPP2029' /><respond-oob>hi</respond-oob>", "<respond-oob>hi</respond-oob>")]
        [InlineData("ReduntantRandomTagAnalyzer", 1, "<response>x <random><item>a <b>c</b></item></random></response><random><item>d</item><li>e</li></random>",
            "<response>x a <b>c</b></response><random><item>d</item><li>e</li></random>")]
        [InlineData("UselessTagsAnalyzer", 2, "<think>note</think><think><set name='a'>b</set></think><random />", "<think><set name='a'>b</set></think>")]
        [InlineData("ConditionTagAnalyzer", 2, "<if name='mood' value='happy'>a<elseif bot='b'>c</elseif></if><select>d</select>",
            "<if user='mood' value='happy'>a<elseif bot='b'>c</elseif></if><select>d</select>")]
        public void AnalyzerFindsItsFaultsAndItsFixGivesTheCorrectedDocument(string analyzerName, int findings, string faulty, string corrected)
        {
            // The fragment is normalized through the same Siml helper used for the expected text.
            var document = XDocument.Parse(Siml(faulty));
            var results = Analyze(analyzerName, document);
            Assert.Equal(findings, results.Sum(result => result.AnalysisList.Count));
            // Optimize changes the parsed document in place, which is why the same document object
            // is compared next.
            results.ForEach(result => result.Optimize());

            // Both sides are serialized without formatting, so only content and structure can
            // differ.
            Assert.Equal(Siml(corrected ?? faulty), document.ToString(SaveOptions.DisableFormatting));
            // Any finding left on the fixed document must have no Action, meaning there is nothing
            // left to apply.
            Assert.All(Analyze(analyzerName, document).SelectMany(result => result.AnalysisList), analysis => Assert.Null(analysis.Action));
        }

        private static string Siml(string content)
        {
            // The x prefix is declared so the ColonTagAnalyzer row's x:match can parse. Parsing
            // and reserializing makes quoting and spacing match on both sides.
            return XDocument.Parse("<Siml xmlns:x='urn:x'>" + content + "</Siml>").ToString(SaveOptions.DisableFormatting);
        }

        private static List<AnalysisResult> Analyze(string analyzerName, XDocument document)
        {
            // Takes the named analyzer from the default set, where Single throws if the name is
            // missing or repeated, then clears the set and adds back only that analyzer.
            var simlAnalyzer = new SimlAnalyzer();
            var analyzer = simlAnalyzer.Single(a => a.GetType().Name == analyzerName);
            simlAnalyzer.Clear();
            simlAnalyzer.Add(analyzer);
            // The document is given in memory under a fixed file name, and no file is read.
            simlAnalyzer.AddFile("test.siml", document);
            simlAnalyzer.StartAnalysis();
            return simlAnalyzer.AnalysisResults;
        }
    }
}
