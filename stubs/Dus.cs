// Stand-in for the maker's diagnostics library: traces to standard error; a fatal error stops the work in hand.
using System;

namespace Ixvera.Proglibs.Dus
{
  public static class Dus {
    public static void Trace2(string text) { Console.Error.WriteLine(text); }

    public static void Fatal(string message) {
      Console.Error.WriteLine(message);
      throw new Exception(message);
    }

    public static void Assert(bool condition, string message) {
      if (!condition) Fatal(message);
    }
  }
}
