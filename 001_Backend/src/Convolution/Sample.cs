using System.Collections.Generic;

namespace Melrono.Oryzer.Convolution
{
    /// <summary>
    /// A token sequence labelled with the name of its class.
    /// </summary>
    public class Sample
    {
        public Sample()
        {
            Tokens = new List<string>();
        }

        /// <summary>
        /// Copies the tokens, so later changes to the caller's sequence do not reach the sample.
        /// </summary>
        public Sample(string className, IEnumerable<string> tokens)
        {
            ClassName = className;
            Tokens = new List<string>(tokens);
        }

        public string ClassName { get; set; }
        public List<string> Tokens { get; }
    }
}
