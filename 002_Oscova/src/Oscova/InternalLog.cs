using System;
using Melrono.Bot.Utilities;

namespace Melrono.Bot.Oscova
{
    /// <summary>
    /// Stops a call that the licence, the arguments or an expression does not allow.
    /// </summary>
    internal static class InternalLog
    {
        /// <summary>
        /// Each method always throws. They return void, so the compiler does not know control
        /// stops, and code after a call still needs its own return or throw.
        /// </summary>
        public static void UserLimitReached() => throw new LicenseTypeException("User limit reached.");

        public static void EvaluationLimitReached() => throw new LicenseTypeException("Evaluation limit reached.");

        public static void InvalidEnumType() => throw new ArgumentException("The type argument must be an enum type.");

        /// <summary>
        /// The message names the expression only, not the position.
        /// </summary>
        public static void ExpressionHasNoEntityAtPosition(string expression) =>
            throw new InvalidOperationException($"The expression \"{expression}\" has a template entity without a value.");

        public static void ExpressionHasNoDeclaredEntityAtPosition(string expression) =>
            throw new InvalidOperationException($"The expression \"{expression}\" has more template entities than declared entity types.");
    }

    /// <summary>
    /// Stops a training that would build the dialogs a second time.
    /// </summary>
    internal static class TrainerMessages
    {
        /// <summary>
        /// Always throws, like every member here.
        /// </summary>
        public static void TrainingDataAlreadyBuilt() =>
            throw new InvalidOperationException("The training data of this bot has already been built. Train a new bot with it instead.");

        public static void AlreadyTrained() => throw new InvalidOperationException("The bot has already been trained.");
    }
}
