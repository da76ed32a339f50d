/*
 * Wraps one BotUser, given at construction, for event handlers to read through User.
 */
using System;

namespace Melrono.Bot.Siml.Events {
  public class UserRemovedEventArgs : EventArgs {
    readonly BotUser user;

    public UserRemovedEventArgs(BotUser botUser) {
      user = botUser;
    }

    public BotUser User {
      get {
        return user;
      }
    }
  }
}
