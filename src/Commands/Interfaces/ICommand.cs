/*
 * Command contracts taking zero to three typed parameters. Execute returns nothing, so results and
 * failures come back only through OnSuccess and OnError, which callers subscribe to before calling
 * Execute.
 */
using System;

namespace Commands.Interfaces
{
    public interface ICommand
    {
        void Execute();
        event EventHandler OnSuccess;
        event EventHandler OnError;
    }


    public interface ICommand<T>
    {
        void Execute(T param);
        event EventHandler OnSuccess;
        event EventHandler OnError;
    }


    public interface ICommand<T1, T2>
    {
        void Execute(T1 param1, T2 param2);
        event EventHandler OnSuccess;
        event EventHandler OnError;
    }

    public interface ICommand<T1, T2, T3>
    {
        void Execute(T1 param1, T2 param2, T3 param3);
        event EventHandler OnSuccess;
        event EventHandler OnError;
    }
}
