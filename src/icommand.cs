/*
 * Key commands implement this; Key07 treats its parameter as CalculatorData.
 */
using System;

namespace obroren
{
    public interface ICommand
    {
        bool CanExecute (Object parameter);
        void Execute(Object parameter);
    }
}
