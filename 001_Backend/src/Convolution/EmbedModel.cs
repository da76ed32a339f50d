namespace Melrono.Oryzer.Convolution
{
    /// <summary>
    /// How the classifier turns tokens into vectors.
    /// </summary>
    public enum EmbedModel
    {
        /// <summary>Embeddings learned from the samples; trained exactly like <see cref="NIWR"/>.</summary>
        Word2Vec,
        /// <summary>Fixed vectors looked up in <see cref="AutoClassifier.WordVectors"/>; unknown tokens get zero vectors.</summary>
        External,
        /// <summary>No initial word representation: trainable embeddings for the tokens of the samples.</summary>
        NIWR
    }
}
