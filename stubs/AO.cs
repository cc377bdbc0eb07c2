// Stand-in for the maker's active object library: the actions scheduled on one active object run one at a time, in order, off the caller's thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Ixvera.Proglibs.AO
{
  public interface IInner<T> {
    T Value { get; }
  }

  public interface IActiveObject {
    Task Schedule(Action action);
    IInner<T> CreateInner<T>(T value);
  }

  public static class ActiveObjectFactory {
    public static IActiveObject CreateActiveObject() { return new ActiveObject(); }

    class ActiveObject : IActiveObject {
      TaskScheduler mScheduler = new ConcurrentExclusiveSchedulerPair().ExclusiveScheduler;

      public Task Schedule(Action action) {
        return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, mScheduler);
      }

      public IInner<T> CreateInner<T>(T value) { return new Inner<T> { Value = value }; }
    }

    class Inner<T> : IInner<T> {
      public T Value { get; set; }
    }
  }
}
