/*
 * Stores the query parameters in the shared PublicClass instance, then shows the product dialog
 * modally; exceptions are logged, not rethrown.
 */
using System;

namespace talrevan
{
    public class MainClass
    {
        public static void ShowProductManager(jslibrary.QueryRecordPara qrp)
        {
            try
            {
                // Set before the form is built, so the form's constructor already sees these
                // parameters.
                PublicClass.GetInstance().CurrentQueryRecordPara = qrp;
                frmProduct fForm = new frmProduct();
                fForm.ShowDialog();
                fForm.Dispose();
            }
            catch (Exception err)
            {
                brarilia.MainClass.RecordErrlog(err.Message, "talrevan", "ShowProductManager", "");
            }
        }

    }
}
