/*
 * Carries a single BotUser, set once by the constructor and readable through User.
 */
using System;

namespace Melrono.Bot.Siml.Events {
  public class UserCreatedEventArgs : EventArgs {
    readonly BotUser user;

    public UserCreatedEventArgs(BotUser botUser) {
      user = botUser;
    }

    public BotUser User {
      get {
        return user;
      }
    }
  }
}
