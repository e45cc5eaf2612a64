// The asynchronous calls' completion delegates and event arguments that api_ota raises; the part
// reads nothing from them, so they hold only what api_ota hands them.
namespace PluginValsaNo.valsano {
    
    /// <summary>
    /// Completion handler for the asynchronous getObjects call; sender is the object raising it and
    /// e reports how the call ended.
    /// </summary>
    public delegate void getObjectsCompletedEventHandler(object sender, getObjectsCompletedEventArgs e);
    
    /// <summary>
    /// Derives from AsyncCompletedEventArgs, so a handler reads Error, Cancelled and UserState from
    /// the base; there is no result property.
    /// </summary>
    public class getObjectsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results array is accepted but not stored; only the exception, the cancelled flag and
        /// the state token reach the base. Being internal, it can be constructed only inside this
        /// assembly.
        /// </summary>
        internal getObjectsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// Same shape as the getObjects pair: a handler can tell failure from cancellation but gets no
    /// getObject data.
    /// </summary>
    public delegate void getObjectCompletedEventHandler(object sender, getObjectCompletedEventArgs e);
    
    public class getObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// The results are dropped here too, and the constructor is internal like every one in this
        /// file.
        /// </summary>
        internal getObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// For getRooms; a failed call is reported through Error rather than thrown, so a handler
    /// checks e.Error before treating the call as done.
    /// </summary>
    public delegate void getRoomsCompletedEventHandler(object sender, getRoomsCompletedEventArgs e);
    
    public class getRoomsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getRoomsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// UserState returns the userState handed to the constructor, so one handler can tell several
    /// outstanding getRoom calls apart.
    /// </summary>
    public delegate void getRoomCompletedEventHandler(object sender, getRoomCompletedEventArgs e);
    
    public class getRoomCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getRoomCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// getRateplans completion; the result array is discarded as for the other get* operations.
    /// </summary>
    public delegate void getRateplansCompletedEventHandler(object sender, getRateplansCompletedEventArgs e);
    
    public class getRateplansCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getRateplansCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// getRateplan completion, built the same way as the pairs above.
    /// </summary>
    public delegate void getRateplanCompletedEventHandler(object sender, getRateplanCompletedEventArgs e);
    
    public class getRateplanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getRateplanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// getAll completion; its arguments carry none of the returned data either.
    /// </summary>
    public delegate void getAllCompletedEventHandler(object sender, getAllCompletedEventArgs e);
    
    public class getAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setPrice completion; the setPriceReturn message from ReferenceTypes.cs cannot be reached
    /// through these arguments, since the results are dropped.
    /// </summary>
    public delegate void setPriceCompletedEventHandler(object sender, setPriceCompletedEventArgs e);
    
    public class setPriceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setPriceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setAllotment completion; only error, cancellation and state are available.
    /// </summary>
    public delegate void setAllotmentCompletedEventHandler(object sender, setAllotmentCompletedEventArgs e);
    
    public class setAllotmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setAllotmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setAvailability completion, same three values from the base.
    /// </summary>
    public delegate void setAvailabilityCompletedEventHandler(object sender, setAvailabilityCompletedEventArgs e);
    
    public class setAvailabilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setAvailabilityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setMinMaxStayParams completion; the handler type keeps the operation's full name, Params
    /// included.
    /// </summary>
    public delegate void setMinMaxStayParamsCompletedEventHandler(object sender, setMinMaxStayParamsCompletedEventArgs e);
    
    public class setMinMaxStayParamsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setMinMaxStayParamsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setMinMaxReleaseDay completion, built like the set* pairs above.
    /// </summary>
    public delegate void setMinMaxReleaseDayCompletedEventHandler(object sender, setMinMaxReleaseDayCompletedEventArgs e);
    
    public class setMinMaxReleaseDayCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setMinMaxReleaseDayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setAll completion; no part of the operation's reply is passed through.
    /// </summary>
    public delegate void setAllCompletedEventHandler(object sender, setAllCompletedEventArgs e);
    
    public class setAllCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setAllCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setRateplan completion, with the same internal constructor.
    /// </summary>
    public delegate void setRateplanCompletedEventHandler(object sender, setRateplanCompletedEventArgs e);
    
    public class setRateplanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setRateplanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setCloseToArrival completion; Cancelled reports whether the call was cancelled.
    /// </summary>
    public delegate void setCloseToArrivalCompletedEventHandler(object sender, setCloseToArrivalCompletedEventArgs e);
    
    public class setCloseToArrivalCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setCloseToArrivalCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setCloseToDeparture completion, the mirror of the arrival pair.
    /// </summary>
    public delegate void setCloseToDepartureCompletedEventHandler(object sender, setCloseToDepartureCompletedEventArgs e);
    
    public class setCloseToDepartureCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal setCloseToDepartureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// getOrders completion; the orders themselves are not carried in these arguments.
    /// </summary>
    public delegate void getOrdersCompletedEventHandler(object sender, getOrdersCompletedEventArgs e);
    
    public class getOrdersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getOrdersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// getOrder completion for a single order, again without its data.
    /// </summary>
    public delegate void getOrderCompletedEventHandler(object sender, getOrderCompletedEventArgs e);
    
    public class getOrderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal getOrderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
    
    /// <summary>
    /// setPreorderConfirmation completion, the last pair in this file.
    /// </summary>
    public delegate void setPreorderConfirmationCompletedEventHandler(object sender, setPreorderConfirmationCompletedEventArgs e);
    
    public class setPreorderConfirmationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// As throughout, the results argument is ignored and only exception, cancelled and
        /// userState go to the base.
        /// </summary>
        internal setPreorderConfirmationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
}
