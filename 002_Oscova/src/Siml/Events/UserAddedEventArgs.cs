/*
 * Event data holding one BotUser, fixed at construction and exposed through the read-only User
 * property.
 */
using System;

namespace Melrono.Bot.Siml.Events {
  public class UserAddedEventArgs : EventArgs {
    readonly BotUser user;

    public UserAddedEventArgs(BotUser newUser) {
      user = newUser;
    }

    public BotUser User {
      get {
        return user;
      }
    }
  }
}
