using System;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    public partial class GuardataBooksForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {

        internal sealed partial class BookNamePredicates
        {
            internal bool IsComprobanteDetBook(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gComprobanteDET", false) == 0;
            }

            internal bool IsComprobanteEncBook(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gComprobanteENC", false) == 0;
            }

            internal bool IsComprobanteEncBookAlt(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gComprobanteENC", false) == 0;
            }

            internal bool IsComprobanteEncBookAltTwo(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gComprobanteENC", false) == 0;
            }

            internal bool IsComprobanteEncBookAltThree(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gComprobanteENC", false) == 0;
            }

            internal bool IsBitacoraBook(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, "gBitacora", false) == 0;
            }
        }

        internal sealed class BookNameClosure
        {
            public CLS_gMaestraDAL MaestraDal;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> FirstBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> SecondBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> ThirdBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> FourthBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> FifthBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> SixthBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> SeventhBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> EighthBookFilter;

            public Predicate<LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks> NinthBookFilter;

            public BookNameClosure(BookNameClosure other)
            {
                if (other != null)
                {
                    MaestraDal = other.MaestraDal;
                }
            }

            internal bool IsMaestraBookMatch(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchTwo(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchThree(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchFour(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchFive(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchSix(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchSeven(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchEight(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }

            internal bool IsMaestraBookMatchNine(LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL.GuardataBooks book)
            {
                return Operators.CompareString(book.BookName, MaestraDal.BookName, false) == 0;
            }
        }
    }

}
