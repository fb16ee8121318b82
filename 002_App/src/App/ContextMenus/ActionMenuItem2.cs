using System;
using System.Windows.Forms;

namespace App.ContextMenus {
internal partial class ActionMenuItem2 : ToolStripMenuItem {
    public ActionMenuItem2() {
        InitializeItems();
    }

    private IconMenuItem firstItem;

    private IconMenuItem secondItem;

    private IconMenuItem thirdItem;

    private IconMenuItem fourthItem;

    private App.Session.SyncSession session;

    /// <summary>
    /// Every click, session change and drop-down opening only calls UpdateState, so item states are
    /// recomputed from scratch each time.
    /// </summary>
    private void OnFirstItemClick(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnSecondItemClick(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnThirdItemClick(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnFourthItemClick(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnSessionChanged(object sender, EventArgs e) {
        UpdateState();
    }

    private void OnDropDownOpening(object sender, EventArgs e) {
        UpdateState();
    }
}
}
