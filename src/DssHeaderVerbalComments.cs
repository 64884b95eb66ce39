/*
 * Exposes the verbal-comment list of a DSS header identified by a native handle, where handle 0
 * yields ErrorFail. Each member calls a DssFormatWrapper function and converts between the public
 * int-based DssVerbalComment and the uint-based DSSVERBALCOMMENT. Capacity and Items pass failures
 * to ThrowExceptionForHeaderResult, while Insert and Delete return the result code instead.
 */
namespace DSS.DssFormat {
public sealed class DssHeaderVerbalComments {
    private uint handle;
    private int capacity;

    internal DssHeaderVerbalComments(uint handle) {
        this.handle = handle;
        // -1 marks the capacity as not yet read, so Capacity queries the native side lazily.
        this.capacity = -1;
    }

    ~DssHeaderVerbalComments() {
    }

    public int Capacity {
        get {
            if (this.capacity == -1) {
                DssHeaderResult result = DssHeaderResult.ErrorFail;
                // Set before the query so that after the first read the -1 marker is gone, even on
                // failure; later reads return the cached value without calling again.
                this.capacity = 0;
                if (this.handle != 0) {
                    uint outCapacity;
                    result = DssFormatWrapper.DssGetVerbalCommentCapacity(this.handle, out outCapacity);
                    if (result == DssHeaderResult.Success) {
                        this.capacity = (int)outCapacity;
                    }
                }
                DssHeaderControl.ThrowExceptionForHeaderResult(result);
            }
            return this.capacity;
        }
    }

    public DssVerbalComment[] Items {
        get {
            DssHeaderResult result = DssHeaderResult.ErrorFail;
            DssVerbalComment[] comments = new DssVerbalComment[0];
            if (this.handle != 0) {
                // The buffer is fixed at DssSizeVerbalComment entries, and that same size is
                // passed as the limit on how many the call may fill.
                DssFormatWrapper.DSSVERBALCOMMENT[] outComments = new DssFormatWrapper.DSSVERBALCOMMENT[DssHeaderControl.DssSizeVerbalComment];
                uint count;
                result = DssFormatWrapper.DssGetVerbalComments(this.handle, outComments, out count, DssHeaderControl.DssSizeVerbalComment);
                if (result == DssHeaderResult.Success) {
                    // stop at the first comment with a start/end time of uint.MaxValue
                    int length = 0;
                    // Example: count 3 with the second entry's EndTime at uint.MaxValue gives
                    // length 1, so only the first comment is returned.
                    for (int i = 0; i < count; ++i) {
                        if (outComments[i].StartTime == uint.MaxValue ||
                            outComments[i].EndTime == uint.MaxValue) {
                            break;
                        } else {
                            length += 1;
                        }
                    }
                    comments = new DssVerbalComment[length];
                    for (int i = 0; i < length; ++i) {
                        // Entries at or beyond the marker are not copied, so uint.MaxValue is
                        // never converted to int here.
                        comments[i].StartTime = (int)outComments[i].StartTime;
                        comments[i].EndTime = (int)outComments[i].EndTime;
                    }
                }
            }
            DssHeaderControl.ThrowExceptionForHeaderResult(result);
            return comments;
        }
        set {
            DssHeaderResult result = DssHeaderResult.ErrorFail;
            if (this.handle != 0) {
                DssFormatWrapper.DSSVERBALCOMMENT[] inComments = new DssFormatWrapper.DSSVERBALCOMMENT[0];
                // A null value is sent as an empty array with length 0.
                if (value != null) {
                    inComments = new DssFormatWrapper.DSSVERBALCOMMENT[value.Length];
                    for (int i = 0; i < value.Length; ++i) {
                        // Negative ints convert to large uints; -1 becomes uint.MaxValue, which
                        // the getter reads as the end of the list.
                        inComments[i].StartTime = (uint)value[i].StartTime;
                        inComments[i].EndTime = (uint)value[i].EndTime;
                    }
                }
                result = DssFormatWrapper.DssSetVerbalComments(this.handle, inComments, (uint)inComments.Length);
            }
            DssHeaderControl.ThrowExceptionForHeaderResult(result);
        }
    }

    public DssHeaderResult Insert(DssVerbalComment comment) {
        DssHeaderResult result = DssHeaderResult.ErrorFail;
        if (this.handle != 0) {
            try {
                DssFormatWrapper.DSSVERBALCOMMENT inComment;
                inComment.StartTime = (uint)comment.StartTime;
                inComment.EndTime = (uint)comment.EndTime;
                result = DssFormatWrapper.DssInsertVerbalComment(this.handle, ref inComment);
            } catch {}
        }
        return result;
    }

    public DssHeaderResult Delete(int position) {
        DssHeaderResult result = DssHeaderResult.ErrorFail;
        if (this.handle != 0) {
            try {
                // A negative position converts to a large uint index.
                result = DssFormatWrapper.DssDeleteVerbalComment(this.handle, (uint)position);
            } catch {}
        }
        return result;
    }
}
}
