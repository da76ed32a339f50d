/*
 * Trains and applies a convolutional text classifier: samples collected by AddTrainingSample are
 * fitted by Train into a Model whose parameters all live in one flat Weights array, and
 * GetProbability runs the same Model.Run forward pass without a gradient. Each iteration, Train
 * shuffles the samples, sums Run's gradients over mini-batches and applies Adam updates to those
 * weights in place. The new model is published only when the loop ends. Save and Load carry the
 * settings and the model as JSON inside XML, and Load must call Index to rebuild the lookups and
 * offsets the JSON leaves out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Melrono.Log;
using Melrono.Oryzer.TextRepresentation;
using Newtonsoft.Json;

namespace Melrono.Oryzer.Convolution
{
    /// <summary>
    /// Multi-class text classifier: token embeddings, a 1-D convolution over windows of two tokens
    /// (the last token is paired with a zero vector), max-pooling, tanh and softmax; trained with Adam.
    /// </summary>
    public class AutoClassifier
    {
        /// <summary>
        /// One fixed seed drives both the weight initialization and the shuffles in every
        /// iteration, so the same samples added in the same order give the same model.
        /// </summary>
        private const int Seed = 7;
        /// <summary>
        /// Embedding size when vectors are learned; in External mode the size comes from
        /// WordVectors instead.
        /// </summary>
        private const int LearnedDimension = 16;
        private const int FilterCount = 24;
        private const int BatchSize = 16;
        /// <summary>
        /// Upper bound on passes over the samples; Train stops earlier once an iteration's mean
        /// loss is at most MaxDelta.
        /// </summary>
        private const int MaxIterations = 150;
        /// <summary>
        /// Training is raised every tenth iteration, besides a successful iteration and the last
        /// one.
        /// </summary>
        private const int ReportInterval = 10;

        private readonly List<Sample> _samples = new List<Sample>();
        /// <summary>
        /// Null until the first Train with samples finishes, then replaced as a whole at the end of
        /// Train, so GetProbability keeps using the previous model while training runs.
        /// </summary>
        private Model _model;

        public AutoClassifier()
        {
            Logger = new Logger();
            Embedding = EmbedModel.Word2Vec;
            LearningRate = 0.01;
            MaxDelta = 0.01;
        }

        public EmbedModel Embedding { get; set; }
        public Logger Logger { get; }
        public event EventHandler<TrainingResult> Training;
        public double LearningRate { get; set; }
        public double MaxDelta { get; set; }
        public VectorVocabulary WordVectors { get; set; }

        /// <summary>
        /// Samples only accumulate; each Train fits a fresh model on all of them.
        /// </summary>
        public void AddTrainingSample(Sample sample)
        {
            _samples.Add(sample);
        }

        /// <summary>
        /// Fits a new model on all samples added so far. Stops once the mean loss of an iteration
        /// (one pass over the samples) is at most <see cref="MaxDelta"/>, or after a fixed number of iterations.
        /// </summary>
        public TrainingResult Train()
        {
            var stopwatch = Stopwatch.StartNew();
            var result = new TrainingResult();
            // With no samples the default result is returned and any earlier model stays in place.
            if (_samples.Count == 0)
            {
                Logger.Warn<AutoClassifier>("No training samples; the classifier stays untrained.");
                return result;
            }

            // Word2Vec is trained like NIWR: its embeddings are learned from the samples themselves.
            bool external = Embedding == EmbedModel.External && WordVectors != null;
            // In External mode Words is empty, so _filterOffset is 0 and Weights holds no
            // embedding block; otherwise Words holds the distinct tokens compared without case,
            // the first spelling seen being kept.
            var model = new Model
            {
                External = external,
                Dimension = external ? WordVectors.Dimension : LearnedDimension,
                Filters = FilterCount,
                Classes = _samples.Select(s => s.ClassName).Distinct().ToArray(),
                Words = external ? new string[0] : _samples.SelectMany(s => s.Tokens).Distinct(StringComparer.OrdinalIgnoreCase).ToArray()
            };
            var random = new Random(Seed);
            model.Initialize(random);
            Logger.Info<AutoClassifier>($"Training on {_samples.Count} samples, {model.Classes.Length} classes, {(external ? "external" : model.Words.Length + " learned")} word vectors.");

            // This is the model's own array, so the Adam step below changes the model in place.
            var weights = model.Weights;
            // gradient holds the sum for one batch, and mean and variance are Adam's moment
            // estimates, one slot per weight.
            var gradient = new double[weights.Length];
            var mean = new double[weights.Length];
            var variance = new double[weights.Length];
            var probabilities = new double[model.Classes.Length];
            // Class index of each sample, looked up once so batches only index arrays.
            var targets = _samples.Select(s => model.ClassIndex[s.ClassName]).ToArray();
            var order = Enumerable.Range(0, _samples.Count).ToArray();
            double lowestLoss = double.MaxValue;
            int step = 0;

            for (int iteration = 1; iteration <= MaxIterations; iteration++)
            {
                // Fisher–Yates shuffle of the sample order, drawn from the same seeded Random as
                // the initial weights.
                for (int i = order.Length - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    (order[i], order[j]) = (order[j], order[i]);
                }

                double loss = 0;
                for (int start = 0; start < order.Length; start += BatchSize)
                {
                    // The last batch may be shorter: with 40 samples the batches hold 16, 16 and
                    // 8.
                    int end = Math.Min(order.Length, start + BatchSize);
                    // Run adds to gradient rather than overwriting it, so it is cleared before
                    // each batch.
                    Array.Clear(gradient, 0, gradient.Length);
                    for (int i = start; i < end; i++)
                    {
                        loss += model.Run(_samples[order[i]].Tokens, WordVectors, targets[order[i]], probabilities, gradient);
                    }

                    step++;
                    // Adam's bias corrections are folded into the step size: at step 1 with
                    // LearningRate 0.01 it is 0.01 × sqrt(0.001) / 0.1 ≈ 0.00316, and it tends
                    // towards LearningRate as step grows.
                    double rate = LearningRate * Math.Sqrt(1 - Math.Pow(0.999, step)) / (1 - Math.Pow(0.9, step));
                    for (int k = 0; k < weights.Length; k++)
                    {
                        // Dividing by the actual batch length keeps a short last batch on the same
                        // scale.
                        double g = gradient[k] / (end - start);
                        mean[k] = 0.9 * mean[k] + 0.1 * g;
                        variance[k] = 0.999 * variance[k] + 0.001 * g * g;
                        // The 1e-8 keeps the division finite where the variance of a weight is
                        // still zero.
                        weights[k] -= rate * mean[k] / (Math.Sqrt(variance[k]) + 1e-8);
                    }
                }

                // loss summed each sample's cross-entropy, so this is the mean over the iteration,
                // measured while the weights changed batch by batch.
                loss /= order.Length;
                lowestLoss = Math.Min(lowestLoss, loss);
                result = new TrainingResult
                {
                    Iterations = iteration,
                    Loss = loss,
                    LowestLoss = lowestLoss,
                    Successful = loss <= MaxDelta,
                    Elapsed = stopwatch.Elapsed
                };
                // Raising the event on success, on every tenth iteration and on the last means a
                // listener always sees the final result.
                if (result.Successful || iteration % ReportInterval == 0 || iteration == MaxIterations)
                {
                    Training?.Invoke(this, result);
                }
                if (result.Successful)
                {
                    break;
                }
            }

            // The model is kept even when the loss never reached MaxDelta.
            _model = model;
            Logger.Info<AutoClassifier>($"Training finished. {result}");
            return result;
        }

        /// <summary>
        /// The probability that the tokens of the sample belong to its class; 0 for an unknown class or an untrained model.
        /// </summary>
        public double GetProbability(Sample sample)
        {
            // Reading the field once means a Train finishing meanwhile cannot swap the model in
            // the middle of this call.
            var model = _model;
            // The null check comes first because TryGetValue throws on a null key.
            if (model == null || sample.ClassName == null || !model.ClassIndex.TryGetValue(sample.ClassName, out int index))
            {
                return 0;
            }
            var probabilities = new double[model.Classes.Length];
            // With a null gradient Run stops after the softmax, so the target -1 is never read.
            model.Run(sample.Tokens, WordVectors, -1, probabilities, null);
            return probabilities[index];
        }

        /// <summary>
        /// Stores the settings and the learned state. Word vectors of the External mode are not stored.
        /// </summary>
        public XElement Save()
        {
            // XAttribute writes the enum by name and the doubles through XmlConvert, which the
            // Enum.Parse and casts in Load read back independent of culture.
            var element = new XElement("AutoClassifier",
                new XAttribute("Embedding", Embedding),
                new XAttribute("LearningRate", LearningRate),
                new XAttribute("MaxDelta", MaxDelta));
            if (_model != null)
            {
                element.Add(new XElement("Model", JsonConvert.SerializeObject(_model)));
            }
            return element;
        }

        /// <summary>
        /// Restores a classifier written by <see cref="Save"/>. Throws on malformed input.
        /// </summary>
        public static AutoClassifier Load(XElement element)
        {
            // Enum.Parse and the attribute casts throw if an attribute is missing or malformed.
            var classifier = new AutoClassifier
            {
                Embedding = (EmbedModel)Enum.Parse(typeof(EmbedModel), (string)element.Attribute("Embedding")),
                LearningRate = (double)element.Attribute("LearningRate"),
                MaxDelta = (double)element.Attribute("MaxDelta")
            };
            var model = element.Element("Model");
            if (model != null)
            {
                var restored = JsonConvert.DeserializeObject<Model>(model.Value);
                // Json.NET fills only the public fields; Index rebuilds the JsonIgnore
                // dictionaries and the private offsets, without which ClassIndex would be null.
                restored.Index();
                classifier._model = restored;
            }
            return classifier;
        }

        /// <summary>
        /// Holds every learned parameter in the flat Weights array, with block boundaries computed
        /// by Index from the sizes, and runs both the forward pass and backpropagation in Run.
        /// </summary>
        private sealed class Model
        {
            public bool External;
            public int Dimension;
            public int Filters;
            public string[] Classes;
            public string[] Words;
            public double[] Weights;     // embeddings, convolution filters, filter biases, output weights, output biases

            /// <summary>
            /// Derived from Classes and Words by Index and kept out of the JSON.
            /// </summary>
            [JsonIgnore] public Dictionary<string, int> ClassIndex;
            [JsonIgnore] public Dictionary<string, int> WordIndex;
            /// <summary>
            /// Start of each block in Weights after the embeddings, which begin at 0.
            /// </summary>
            private int _filterOffset, _biasOffset, _outputOffset, _outputBiasOffset;

            public void Index()
            {
                ClassIndex = new Dictionary<string, int>();
                for (int i = 0; i < Classes.Length; i++)
                {
                    ClassIndex[Classes[i]] = i;
                }
                // Case-insensitive like the Distinct in Train, so each token maps to one row
                // whatever its case.
                WordIndex = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < Words.Length; i++)
                {
                    WordIndex[Words[i]] = i;
                }
                // With 100 words, Dimension 16, 24 filters and 3 classes, filters start at 1600,
                // filter biases at 2368, output weights at 2392 and output biases at 2464, and
                // Initialize sizes Weights to 2467.
                _filterOffset = Words.Length * Dimension;
                _biasOffset = _filterOffset + Filters * 2 * Dimension;
                _outputOffset = _biasOffset + Filters;
                _outputBiasOffset = _outputOffset + Classes.Length * Filters;
            }

            public void Initialize(Random random)
            {
                Index();
                // Allocation has to follow Index, which computes the offsets the size is taken
                // from.
                Weights = new double[_outputBiasOffset + Classes.Length];
                // Filters are scaled by their fan-in of two token vectors, 1/sqrt(32) ≈ 0.18 for
                // Dimension 16; Max guards a Dimension of zero.
                double filterScale = 1 / Math.Sqrt(Math.Max(1, 2 * Dimension));
                double outputScale = 1 / Math.Sqrt(Filters);
                // Embeddings are drawn from ±0.1 and filters from ±filterScale; the loop stops at
                // _biasOffset, so filter biases start at zero.
                for (int k = 0; k < _biasOffset; k++)
                {
                    Weights[k] = (random.NextDouble() * 2 - 1) * (k < _filterOffset ? 0.1 : filterScale);
                }
                // Output weights are drawn from ±1/sqrt(Filters), and output biases are left at
                // zero.
                for (int k = _outputOffset; k < _outputBiasOffset; k++)
                {
                    Weights[k] = (random.NextDouble() * 2 - 1) * outputScale;
                }
            }

            /// <summary>
            /// Fills <paramref name="probabilities"/> for the tokens. When <paramref name="gradient"/> is given,
            /// adds the gradient of the loss for <paramref name="target"/> to it and returns that loss.
            /// </summary>
            public double Run(List<string> tokens, VectorVocabulary vectors, int target, double[] probabilities, double[] gradient)
            {
                int n = tokens.Count, d = Dimension, f = Filters, c = Classes.Length;
                // x and rows have n + 1 entries; entry n is the zero pad, with row -1, so it never
                // receives an embedding gradient.
                var x = new double[n + 1][];
                var rows = new int[n + 1];
                for (int i = 0; i <= n; i++)
                {
                    x[i] = new double[d];
                    rows[i] = -1;
                    if (i == n)
                    {
                        continue;
                    }
                    // External lookups copy at most Dimension components, a missing word or
                    // shorter vector leaves zeros, and rows stays -1 so no gradient flows back
                    // into the vector.
                    if (External)
                    {
                        if (vectors != null && vectors.TryGetWordVector(tokens[i], out var vector))
                        {
                            for (int k = 0; k < d && k < vector.Data.Length; k++)
                            {
                                x[i][k] = vector.Data[k];
                            }
                        }
                    }
                    else if (WordIndex.TryGetValue(tokens[i], out int row))
                    {
                        // rows records which embedding a position came from for the backward pass;
                        // unknown tokens keep -1 and a zero vector.
                        rows[i] = row;
                        Array.Copy(Weights, row * d, x[i], 0, d);
                    }
                }

                var h = new double[f];
                var best = new int[f];
                // With no tokens the loop is skipped, h stays zero and the probabilities come from
                // the output biases alone.
                for (int j = 0; j < f && n > 0; j++)
                {
                    double max = double.NegativeInfinity;
                    // The first d weights of filter j act on the left token of a window and the
                    // next d on the right.
                    int w = _filterOffset + j * 2 * d;
                    for (int i = 0; i < n; i++)
                    {
                        double z = Weights[_biasOffset + j];
                        for (int k = 0; k < d; k++)
                        {
                            z += Weights[w + k] * x[i][k] + Weights[w + d + k] * x[i + 1][k];
                        }
                        // Strict > keeps the first window on ties, and best records the winner for
                        // the backward pass.
                        if (z > max)
                        {
                            max = z;
                            best[j] = i;
                        }
                    }
                    h[j] = Math.Tanh(max);
                }

                // Subtracting the largest score before Exp keeps it from overflowing without
                // changing the softmax.
                double top = double.NegativeInfinity, sum = 0;
                for (int y = 0; y < c; y++)
                {
                    double s = Weights[_outputBiasOffset + y];
                    for (int j = 0; j < f; j++)
                    {
                        s += Weights[_outputOffset + y * f + j] * h[j];
                    }
                    probabilities[y] = s;
                    top = Math.Max(top, s);
                }
                for (int y = 0; y < c; y++)
                {
                    probabilities[y] = Math.Exp(probabilities[y] - top);
                    sum += probabilities[y];
                }
                for (int y = 0; y < c; y++)
                {
                    probabilities[y] /= sum;
                }
                // Prediction ends here, and the 0 returned is not a loss.
                if (gradient == null)
                {
                    return 0;
                }

                var dh = new double[f];
                for (int y = 0; y < c; y++)
                {
                    // Softmax with cross-entropy gives p − 1 for the target and p for the other
                    // classes: probabilities 0.7, 0.2, 0.1 with target 0 give −0.3, 0.2, 0.1.
                    double g = probabilities[y] - (y == target ? 1 : 0);
                    gradient[_outputBiasOffset + y] += g;
                    for (int j = 0; j < f; j++)
                    {
                        gradient[_outputOffset + y * f + j] += g * h[j];
                        // dh collects each pooled feature's gradient using the output weights
                        // before this batch's update.
                        dh[j] += g * Weights[_outputOffset + y * f + j];
                    }
                }
                for (int j = 0; j < f && n > 0; j++)
                {
                    // 1 − h² is the derivative of tanh at the pooled value.
                    double dz = dh[j] * (1 - h[j] * h[j]);
                    // Max-pooling passes the gradient only to the winning window best[j].
                    int i = best[j], w = _filterOffset + j * 2 * d;
                    gradient[_biasOffset + j] += dz;
                    for (int k = 0; k < d; k++)
                    {
                        gradient[w + k] += dz * x[i][k];
                        gradient[w + d + k] += dz * x[i + 1][k];
                        // Only learned tokens get an embedding gradient, since rows is -1 for the
                        // pad and for unknown and External tokens; a token in the winning windows
                        // of several filters adds to the same row each time.
                        if (rows[i] >= 0)
                        {
                            gradient[rows[i] * d + k] += dz * Weights[w + k];
                        }
                        if (rows[i + 1] >= 0)
                        {
                            gradient[rows[i + 1] * d + k] += dz * Weights[w + d + k];
                        }
                    }
                }
                // The floor keeps the loss finite, at most about 690.8, when the target's
                // probability underflows to zero.
                return -Math.Log(Math.Max(probabilities[target], 1e-300));
            }
        }
    }
}
