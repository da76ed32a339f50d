/*
 * Takes an intent collection and returns a calibrated intent collection.
 */
using Melrono.Bot.Oscova.Collections;

namespace Melrono.Bot.Oscova.Interfaces
{
    public interface IResultCalibrator
    {
        IntentCollection Calibrate(IntentCollection intents);
    }
}
