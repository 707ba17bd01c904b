/*
 * Extension methods that let a coroutine drive a task. A task still in the Created state is
 * started, and then the coroutine yields until the task completes. The callback variant passes the
 * task's result on.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class TaskExtensions
    {
        public static IEnumerator RunTask<T>(this Task<T> task, Action<T> callback)
        {
            // A task that was never started is started here; one already started or done is only
            // awaited.
            if (task.Status == TaskStatus.Created)
                task.Start();
            // WaitUntil checks the flag once per frame, so completion is noticed up to a frame
            // late.
            yield return new WaitUntil(() => task.IsCompleted);

            // If the task faulted or was cancelled, Result throws an AggregateException inside the
            // coroutine and the callback is skipped.
            callback?.Invoke(task.Result);
        }
        public static IEnumerator RunTask<T>(this Task<T> task)
        {
            if (task.Status == TaskStatus.Created)
                task.Start();
            // This variant never reads Result, so a faulted task ends the coroutine without
            // throwing.
            yield return new WaitUntil(() => task.IsCompleted);
        }
        public static IEnumerator RunTask(this Task task)
        {
            if (task.Status == TaskStatus.Created)
                task.Start();
            yield return new WaitUntil(() => task.IsCompleted);
        }
    }
}
