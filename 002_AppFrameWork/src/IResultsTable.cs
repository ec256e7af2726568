using System;
using System.Collections.Generic;
using System.Collections;

namespace AppFrameWork
{
    /// <summary>
    /// Class which contains results table related information
    /// </summary>
    public interface IResultsTable
    {
        /// <summary>
        /// Indicates whether bus results are displayed
        /// </summary>
        bool IsBusResult { get; set; }

        /// <summary>
        /// Chunk length of results table.
        /// </summary>
        long ChunkLength { get; set; }

        /// <summary>
        /// Meta data of the table 
        /// </summary>
        List<ResultsColumnMetaData> ColumsMetaData { get; set; }

        /// <summary>
        /// Display name for result table...
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Name of the results table
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Count of chunk to be stored in each partial file
        /// </summary>
        int PARTIAL_CHUNK_COUNT { get; set; }

        /// <summary>
        /// Reference file path.
        /// </summary>
        string RefFileName { get; set; }

        /// <summary>
        /// Adds column meta data to table.
        /// </summary>
        /// <param name="metaData">Meta data of column.</param>
        /// <returns>True if operation successful.</returns>
        bool AddColumnMetaData(ResultsColumnMetaData metaData);


        /// <summary>
        /// Add row data with tuple values to the table
        /// </summary>
        /// <param name="rowData">Row Data</param>
        /// <returns>True if operation successful.</returns>
        bool AddRowData(ArrayList rowData);

        /// <summary>
        /// Edit row data at specific row index.
        /// </summary>
        /// <param name="rowData">Row Data</param>
        /// <param name="index">Index to be edited</param>
        /// <returns>True if operation successful.</returns>
        bool EditRowData(ArrayList rowData, int index);

        /// <summary>
        /// Close file and release all resources.
        /// </summary>
        /// <returns>True if operation successful.</returns>
        bool CloseFile();

        /// <summary>
        /// Create a new open file.
        /// </summary>
        /// <returns>True if operation successful.</returns>
        bool CreateFile();

        /// <summary>
        /// Get row index of bus value.
        /// </summary>
        /// <param name="signalIndex">Index in FP table</param>
        /// <returns>Index in FW table</returns>
        long GetBusRowIndex(double signalIndex);

        /// <summary>
        /// Get table row at specific index.
        /// </summary>
        /// <param name="index">Required row index</param>
        /// <returns>All row values</returns>
        ArrayList GetTableRow(int index);

        /// <summary>
        /// Get total rows count in table
        /// </summary>
        /// <returns>Total rows count</returns>
        long GetTotalRows();

        /// <summary>
        /// Forcefully save last chunk being written incase of error or force close
        /// </summary>
        /// <returns>True if operation successful.</returns>
        bool SaveLastChunk();

        /// <summary>
        /// Interchange row data at two positions
        /// </summary>
        /// <param name="index1">Row 1 Index</param>
        /// <param name="index2">Bow 2 Index</param>
        /// <returns>True if operation successful.</returns>
        bool Interchange(int index1, int index2);


        /// <summary>
        /// Remove all rows which matches the row index values.
        /// </summary>
        /// <param name="rowData">Row data containing scaling information</param>
        /// <returns>True if operation successful.</returns>
        bool RemoveAll(ArrayList rowData);

        /// <summary>
        /// Remove row data at specific row index value.
        /// </summary>
        /// <param name="rowData">Row Data</param>
        /// <param name="index">Index to be removed</param>
        /// <returns>True if operation successful.</returns>
        bool RemoveRowData(ArrayList rowData, int index);
    }
}
