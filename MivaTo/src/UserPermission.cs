/*
 * Bit flags for user rights, combined with |; None grants nothing.
 */
using System;

namespace MivaTo {
    [Flags()]
    public enum UserPermission { 
        None = 0,
        CanViewOrders = 1,
        CanViewAdminRecord = 2,
        CanViewNurseInstructions = 4,
        CanCreateForms = 8
    }
}
