/*
 * Declares a dialog type that adds no members to FormDialogRegent.
 */
using Regent.Windows;

namespace Enhancement
{
    public class DepositPayInputForm : FormDialogRegent
    {
    }
}
