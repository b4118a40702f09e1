// Stand-in for UniTask (Cysharp.Threading.Tasks): awaitable structs resumed by the engine's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using DG.Tweening;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming
    {
        FixedUpdate,
        Update
    }

    public enum DelayType
    {
        DeltaTime
    }

    /// <summary>Completion state behind a UniTask; may be awaited any number of times.</summary>
    internal class Promise
    {
        internal bool done;
        bool observed;
        Exception error;
        List<Action> waiting;

        internal void Finish(Exception e)
        {
            done = true;
            error = e;
            var w = waiting;
            waiting = null;
            if (e != null && w == null)
            {
                // Nobody waits yet: log it unless someone awaits it by the next Update.
                EngineLoop.OnNextUpdate(() => { if (!observed) Debug.LogException(e); });
            }
            if (w != null)
            {
                foreach (var a in w)
                {
                    a();
                }
            }
        }

        internal void OnCompleted(Action continuation)
        {
            observed = true;
            if (done)
            {
                continuation();
            }
            else
            {
                (waiting ??= new List<Action>()).Add(continuation);
            }
        }

        internal void Check()
        {
            observed = true;
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }
    }

    internal sealed class Promise<T> : Promise
    {
        internal T result;
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Promise promise;

        internal UniTask(Promise promise)
        {
            this.promise = promise;
        }

        public static readonly UniTask CompletedTask = default;

        public Awaiter GetAwaiter()
        {
            return new Awaiter(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise promise;

            internal Awaiter(Promise promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.done;

            public void GetResult()
            {
                promise?.Check();
            }

            public void OnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }
        }

        /// <summary>Resumes at the next Update.</summary>
        public static UniTask Yield()
        {
            return Yield(PlayerLoopTiming.Update);
        }

        public static UniTask Yield(PlayerLoopTiming timing)
        {
            var p = new Promise();
            Next(timing, () => p.Finish(null));
            return new UniTask(p);
        }

        public static UniTask WaitForFixedUpdate()
        {
            return Yield(PlayerLoopTiming.FixedUpdate);
        }

        /// <summary>Completes when the predicate is true, checked now and then at each Update.</summary>
        public static UniTask WaitUntil(Func<bool> predicate)
        {
            return Poll(predicate, PlayerLoopTiming.Update);
        }

        /// <summary>Waits the given milliseconds of game time (Time.time).</summary>
        public static UniTask Delay(int millisecondsDelay)
        {
            return Delay(millisecondsDelay, DelayType.DeltaTime, PlayerLoopTiming.Update, default);
        }

        public static UniTask Delay(int millisecondsDelay, DelayType delayType, PlayerLoopTiming delayTiming, CancellationToken cancellationToken)
        {
            float end = Time.time + millisecondsDelay / 1000f - 0.0001f;
            return Poll(() => Time.time >= end, delayTiming);
        }

        public static async UniTask WhenAll(IEnumerable<UniTask> tasks)
        {
            foreach (var t in new List<UniTask>(tasks))
            {
                await t;
            }
        }

        internal static UniTask Poll(Func<bool> done, PlayerLoopTiming timing)
        {
            var p = new Promise();
            void Check()
            {
                bool ok;
                try
                {
                    ok = done();
                }
                catch (Exception e)
                {
                    p.Finish(e);
                    return;
                }
                if (ok)
                {
                    p.Finish(null);
                }
                else
                {
                    Next(timing, Check);
                }
            }
            Check();
            return new UniTask(p);
        }

        static void Next(PlayerLoopTiming timing, Action action)
        {
            if (timing == PlayerLoopTiming.FixedUpdate)
            {
                EngineLoop.OnNextFixedUpdate(action);
            }
            else
            {
                EngineLoop.OnNextUpdate(action);
            }
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Promise<T> promise;

        internal UniTask(Promise<T> promise)
        {
            this.promise = promise;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(promise);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Promise<T> promise;

            internal Awaiter(Promise<T> promise)
            {
                this.promise = promise;
            }

            public bool IsCompleted => promise == null || promise.done;

            public T GetResult()
            {
                if (promise == null)
                {
                    return default;
                }
                promise.Check();
                return promise.result;
            }

            public void OnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                promise.OnCompleted(continuation);
            }
        }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        Promise promise;

        public static AsyncUniTaskMethodBuilder Create()
        {
            return new AsyncUniTaskMethodBuilder { promise = new Promise() };
        }

        public UniTask Task => new UniTask(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
            promise.Finish(null);
        }

        public void SetException(Exception exception)
        {
            promise.Finish(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine box = stateMachine;
            awaiter.OnCompleted(box.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine box = stateMachine;
            awaiter.UnsafeOnCompleted(box.MoveNext);
        }
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        Promise<T> promise;

        public static AsyncUniTaskMethodBuilder<T> Create()
        {
            return new AsyncUniTaskMethodBuilder<T> { promise = new Promise<T>() };
        }

        public UniTask<T> Task => new UniTask<T>(promise);

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            stateMachine.MoveNext();
        }

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result)
        {
            promise.result = result;
            promise.Finish(null);
        }

        public void SetException(Exception exception)
        {
            promise.Finish(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine box = stateMachine;
            awaiter.OnCompleted(box.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            IAsyncStateMachine box = stateMachine;
            awaiter.UnsafeOnCompleted(box.MoveNext);
        }
    }

    public static class UniTaskExtensions
    {
        /// <summary>Awaits an IEnumerator (such as WaitUntil): stepped now and then at each Update until MoveNext returns false.</summary>
        public static UniTask.Awaiter GetAwaiter<T>(this T enumerator) where T : IEnumerator
        {
            return UniTask.Poll(() => !enumerator.MoveNext(), PlayerLoopTiming.Update).GetAwaiter();
        }

        /// <summary>Awaits the end of a tween.</summary>
        public static UniTask.Awaiter GetAwaiter(this Tween tween)
        {
            return new UniTask(tween.end).GetAwaiter();
        }
    }
}
