/*
 * Writes the rows to an in-memory stream with MiniExcel's SaveAs and returns the bytes as an .xlsx
 * download named from name.
 */
using Microsoft.AspNetCore.Mvc;
using MiniExcelLibs;

namespace QuaviNia.XTime.Shop;

public static class ExcelExport
{
    /// <summary>The rows as an .xlsx file download.</summary>
    public static FileContentResult File<T>(IEnumerable<T> rows, string name)
    {
        using var stream = new MemoryStream();
        stream.SaveAs(rows);
        return new FileContentResult(stream.ToArray(), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet") { FileDownloadName = name + ".xlsx" };
    }
}
